using UnityEngine;

public class DistSDK : MonoBehaviour {
	// Use this for initialization
    void Start () {
        // SetUserId throws when not on a device, so the error is only logged.
        try
        {
            GreeServiceTracker.ServiceTracker.SetUserId("0");
        }
        catch(System.Exception)
        {
            print("ServiceTracker:SetUserId Error（実機じゃないと例外投げられる）");
        }
    }
    
    // Update is called once per frame
    void Update () {

    }

}
