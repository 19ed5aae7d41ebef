/*
 * Pressing P, or calling WritePlayerPref, logs a message and deletes every saved PlayerPrefs key.
 */
using UnityEngine;

public class PlayerPrefWrite : MonoBehaviour
{

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
        if (Input.GetKeyDown(KeyCode.P))
        {
            WritePlayerPref();
        }
	}

    public void WritePlayerPref()
    {
        Debug.Log("PlayerPref Write");
        PlayerPrefs.DeleteAll();
    }
}
