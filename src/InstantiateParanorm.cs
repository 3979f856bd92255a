/*
 * Clicking this object's collider plays sound 4 and spawns a Paranorm copy at 0.3 scale, placed at
 * x 4.8 and a random height between 0.3 and 4.
 */
using UnityEngine;

public class InstantiateParanorm : MonoBehaviour
{
    public GameObject Paranorm;
    public SEngine SEn;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnMouseDown()
    {
        print("Paranorm!"); 
        SEn.PlayOneShot(4);

        GameObject tmp = Instantiate(Paranorm, Vector3.zero, Quaternion.identity) as GameObject;
        tmp.transform.localScale = Vector3.one * 0.3f;
        tmp.transform.position = new Vector3(4.8f, Random.Range(0.3f, 4f), 0);
    }
}
