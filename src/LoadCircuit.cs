/*
 * Loading screen scene: Show saves the target level and opens this scene, Awake frees memory and
 * shows one of four random backgrounds with its matching text, and Start loads the saved level
 * after 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadCircuit : MonoBehaviour {

    private const float NORMAL_ASPECT = 1.5f;

    public Renderer BG;

    public Renderer[] texts;

    public static string levelName = "Circuit02";

    public static void Show(string level)
    {
        levelName = level;
        Application.LoadLevel("LoadCircuit");
    }

    void Awake()
    {
        Resources.UnloadUnusedAssets();
        GM.Clean();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
        int i = Random.Range(0, 4);
        BG.material.mainTexture = Resources.Load("Textures/Loading/" + i, typeof(Texture)) as Texture;
        // Grows the background on screens wider than 1.5, e.g. 16:9 gives about 19% more scale.
        BG.transform.localScale += BG.transform.localScale * ((float)Screen.width / (float)Screen.height - NORMAL_ASPECT) * 0.67f;
        foreach (Renderer r in texts) r.enabled = false;
        texts[i].enabled = true;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel(levelName);
    }

}
