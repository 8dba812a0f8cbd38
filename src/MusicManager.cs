/*
 * Keeps a single music object. The first instance claims Instance and, in Start, is marked to
 * survive scene loads. Any later copy destroys itself in Awake.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager Instance { get; private set; }

    //------------------------------------------------------------------------------
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    //------------------------------------------------------------------------------
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
