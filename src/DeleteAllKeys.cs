/*
 * Deletes every saved PlayerPrefs key and value once, when this component starts.
 */
using UnityEngine;

public class DeleteAllKeys : MonoBehaviour
{

	void Start ()
    {
        PlayerPrefs.DeleteAll();
    }
	
	void Update ()
    {
		
	}
}
