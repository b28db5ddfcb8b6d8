/*
 * Each click instantiates the given prefab under root, plays the ParticleSystem on the instance's
 * root object, and deactivates the instance 1.5 seconds later.
 */
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    public class ParticleTestScript : MonoBehaviour
    {
        public Transform root;

        public void click(GameObject prefab)
        {
            GameObject newItem = Instantiate(prefab);
            newItem.transform.parent = root;

            // Integer Random.Range excludes its maximum, so x is one of 0 to 4.
            int delta = Random.Range(0, 5);
            newItem.transform.localPosition = new Vector3(delta, 0, 0);

            ParticleSystem ps = newItem.GetComponent<ParticleSystem>();
            ps.Play();
            StartCoroutine(StopPS(ps));
        }

        IEnumerator StopPS(ParticleSystem ps)
        {
            yield return new WaitForSeconds(1.5f);
            ps.gameObject.SetActive(false);
        }
    }
}
