/*
 * Moves each arrow up its own local axis at 0.25 units per second while fading its alpha from 1 to
 * 0 over 1.25 units, then snaps it back to zero and starts again; at y = 0.625 the alpha is 0.5.
 */
using UnityEngine;

public class EffectArraw : MonoBehaviour {

    public Transform[] arraws;

	void Start () {
		
	}
	
	void Update () {
        for (int i = 0; i < arraws.Length; i++)
        {
            if (arraws[i].localPosition.y >= 1.25f)
            {
                arraws[i].localPosition = Vector3.zero;
            }
            else
            {
                arraws[i].Translate(Vector3.up * 0.25f * Time.deltaTime, Space.Self);
                arraws[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1- arraws[i].localPosition.y/ 1.25f);
            }    
        }
    }
}
