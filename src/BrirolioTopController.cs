/*
 * Fades out the loading animation when the scene starts and exposes four navigation handlers, each
 * asking the ChangeScenes component to load one fixed scene by name.
 */
using UnityEngine;

public class BrirolioTopController : MonoBehaviour {

	// ローディング時間
	[SerializeField]private LoadingAnimation m_loadingAnimation;
	[SerializeField]private ChangeScenes m_ChangeScene;


	// Use this for initialization
	void Start () {
		m_loadingAnimation.FadeOut();
	}

	//図鑑への遷移
	public void GoToRecipe()
	{
		m_ChangeScene.ChangeScene("MyBrirolio_Score");
	}

	public void GoToOrganization()
	{
		m_ChangeScene.ChangeScene("Organization");
	}

	public void GoToMyBrirolio()
	{
		m_ChangeScene.ChangeScene("MyBrirolio");
	}

	public void GoToAlbum()
	{
		m_ChangeScene.ChangeScene("Album");
	}
}
