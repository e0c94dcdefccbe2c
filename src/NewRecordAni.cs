/*
 * Ani switches off this object's parent and everything under it.
 */
using UnityEngine;

public class NewRecordAni : MonoBehaviour
{
    public void Ani() {
        transform.parent.gameObject.SetActive(false);
    }
}
