/*
 * Holds one list node's creature id and passes it to the DetailManager, which it finds by scene
 * path in Start, when ViewDetail runs.
 */
using UnityEngine;

public class NodeInfo : MonoBehaviour {

	private Sprite sprite_brirolio;   // おとがみ画像
	private Sprite sprite_rearity;   // レア度レイシートのスプライト
    private Sprite sprite_type;      // おとがみ種別画像
	private DetailManager detailManager;
	private string id;
	// Use this for initialization
	void Start () 
	{
		detailManager = transform.Find("/DetailCanvas/DetailView").gameObject.GetComponent<DetailManager>();
	}

	public void ViewDetail()
	{
	detailManager.View(id);
	}

	public void SetId(string _id)
	{
		id = _id;
	}

}
