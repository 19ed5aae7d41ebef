/*
 * Plays a two-step shovel effect: Shovel1 shows for 0.2 seconds, then Shovel2 for 0.2 seconds,
 * then the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ShovelAnim : MonoBehaviour
{
    private Transform shovel1;
    private Transform shovel2;
    // Use this for initialization
    void Awake()
    {
        shovel1 = transform.FindChild("Shovel1");
        shovel2 = transform.FindChild("Shovel2");
        shovel2.gameObject.SetActive(false);
    }
    void Start()
    {
        StartCoroutine(ShowShovel());
    }

    void OnDisable()
    {
        // Disabling the object also destroys it, so deactivating it ends the effect early.
        Destroy(gameObject);
    }
    IEnumerator ShowShovel()
    {
        yield return new WaitForSeconds(0.2f);
        shovel1.gameObject.SetActive(false);
        shovel2.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }
}
