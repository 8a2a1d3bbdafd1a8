using UnityEngine;

public class DoNotDestroy : MonoBehaviour {

	//this class handles not killing the persistant objects
	protected static DoNotDestroy _doNotDestroy;

	void Awake(){
		if (_doNotDestroy != null){
			Destroy(gameObject);
		}
		else{
			_doNotDestroy = this;
		}
		// DontDestroyOnLoad is called even on a duplicate, but Destroy has already been queued for
		// it.
		DontDestroyOnLoad(this);
	}
}
