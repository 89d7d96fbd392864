/*
 * Provides one lazily created ItemGenerator on its own GameObject, which persists across scene
 * loads and is reached through instance.
 */
using UnityEngine;

public class ItemGenerator : MonoBehaviour
{
    private static ItemGenerator _instance;

    public static ItemGenerator instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ItemGenerator").AddComponent<ItemGenerator>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }
}
