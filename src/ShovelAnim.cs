using UnityEngine;
using System.Collections;

public class ShovelAnim : MonoBehaviour
{
    private Transform hand1;
    private Transform hand2;
    // Use this for initialization
    void Awake()
    {
        hand1 = transform.FindChild("Shovel1");
        hand2 = transform.FindChild("Shovel2");
        hand2.gameObject.SetActive(false);
    }
    void Start()
    {
        StartCoroutine(ShowHand());
    }

    void OnDisable()
    {
        Destroy(gameObject);
    }
    IEnumerator ShowHand()
    {
        yield return new WaitForSeconds(0.2f);
        hand1.gameObject.SetActive(false);
        hand2.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }
}
