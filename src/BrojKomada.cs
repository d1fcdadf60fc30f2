using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Survives scene loads. Start runs once per instance, so the dictionary is reset only if that
/// first Start happens in "03. GamePage".
/// </summary>
public class BrojKomada : MonoBehaviour
{
    public Dictionary<string, Vector3> dictionary = new Dictionary<string, Vector3>();
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        if (PodesiScenu.scene == "03. GamePage")
        {
            dictionary = new Dictionary<string, Vector3>();
        }

    }
    // Update is called once per frame
    void Update()
    {
    }
}
