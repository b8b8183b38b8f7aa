using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public float timeToDie = 1f;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Death());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a timeScale of 0 also holds back the destruction.
    /// </summary>
    IEnumerator Death()
    {
        yield return new WaitForSeconds(timeToDie);
        Destroy(gameObject);
    }
}
