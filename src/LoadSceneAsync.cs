/*
 * Boot screen: shows the app version, raises the loading panel and starts loading the InGame scene
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadSceneAsync : MonoBehaviour
{
	public Text versionText;

	void Start()
	{
		versionText.text = "v" + Application.version;
		LoadingPanel.instance.Show(true);
		SceneManager.LoadSceneAsync("InGame");
	}	
}
