/*
 * Whenever the jsondata reference on _Store_getItemList_Post changes, builds one ItemPrefab
 * instance per shop_list entry, copies that entry's fields into its ItemParametor, and parents it
 * under ItemContent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;


public class ItemList_NodeMake : MonoBehaviour {

	[SerializeField]
	private Store_getItemList_Post _Store_getItemList_Post;
	
	[SerializeField]
	private GameObject ItemPrefab;
	[SerializeField]
	private GameObject ItemContent;
	

	// Use this for initialization
	void Start () {
		// The value is polled every frame and its first value is also emitted, so ItemNodeMake
		// runs at start, where a null jsondata returns early.
		this.ObserveEveryValueChanged(_ => _Store_getItemList_Post.jsondata)
		.Subscribe(_Store_getItemList_Post => { ItemNodeMake(); });
	}
	
	void ItemNodeMake(){
		if(_Store_getItemList_Post.jsondata == null){
			return;
		}

		// Each call adds new nodes without removing ones built earlier.
		foreach(var x in _Store_getItemList_Post.jsondata.shop_list){
			GameObject obj = (GameObject)Instantiate(ItemPrefab,this.transform.position,Quaternion.identity);
			var icon = obj.transform.FindChild("ItemIcon").GetComponent<Image>();
			ItemParametor _ItemParametor = obj.GetComponent<ItemParametor>();

			_ItemParametor.item_id = x.item_id;
			_ItemParametor.item_name = x.item_name;
			_ItemParametor.type = x.type;
			_ItemParametor.item_num = x.item_num;
			_ItemParametor.cost = x.cost;
			_ItemParametor.effect = x.effect;
			
			// Passing false keeps the prefab's local layout under ItemContent instead of the spawn
			// position.
			obj.transform.SetParent(ItemContent.transform,false);
		}
	}


}
