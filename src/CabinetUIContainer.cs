/*
 * On start, loads the UIGame3DRoot prefab from Resources and parents it under this object with
 * zero local offset and rotation.
 */
using UnityEngine;

public class CabinetUIContainer : MonoBehaviour
{
    private void Start()
    {
        Object UI3DPrefab = Resources.Load("UI/UIGame3DRoot");
        GameObject UI3D = (GameObject)Instantiate(UI3DPrefab);
        UI3D.transform.SetParent(this.transform, false);
        (UI3D.transform as RectTransform).anchoredPosition3D = Vector3.zero;
        (UI3D.transform as RectTransform).localRotation = Quaternion.identity;
    }
}
