using UnityEngine;

/// <summary>
/// The leave-confirm popup on Canvas/Popout; isLeaving keeps Escape from opening it again while it
/// is open.
/// </summary>
public class LeaveGame : MonoBehaviour {

	public GameObject Confirm;
	private bool isLeaving = false;

	public bool getIsLeaving(){
		return isLeaving;
	}

	public void setIsLeaving(bool leaving){
		isLeaving = leaving;
	}

	public void popoutConfirm(){
		Confirm.SetActive(true);
	}

	public void Leave(){
		Application.Quit();
	}

	public void Stay(){
		Confirm.SetActive(false);
		isLeaving = false;
	}

}
