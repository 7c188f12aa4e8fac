// Stands in for LanguageFileDownload, the component that fetches newer language files from the
// game's server into persistentDataPath. That server has no address here, so it fetches nothing: the
// bundled files stay in use, and the component's object removes itself.
using UnityEngine;

public class LanguageFileDownload : MonoBehaviour
{
	void Start()
	{
		Destroy(gameObject);
	}
}
