/*
 * Fills the profile header from _User_DATA on Start and keeps it current. Name, rank, icon and
 * frame are set once. Experience comes from the saved "exp" JSON, and the saved Achievement JSON
 * is updated with the current rank. UniRx subscriptions then redraw stone, money, piece, stamina
 * text and rest time when those values change, and move the stamina slider toward its target.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using UniRx;
using UniRx.Triggers;

//プロフィール画面のユーザー情報を読み込んで設定する
public class UserSetting : MonoBehaviour {
	public Text UserName;
	public Text Rank;
	public Image User_Icon;
	public Image User_Icon_Frame;
	public User_DATA _User_DATA;
	public Brirolio_DATA _Brirolio_DATA;
	public PATH_DATA _PATH_DATA;

	public Text exp_text;
	public Slider exp_slider;
	public Text stamina_text;
	public Slider stamina_slider;
	[SerializeField] private Text intervalTime;
	[SerializeField] private Text ato;

	public Text stone;
	public Text money;
	public Text piace;	

	void Start () {
		var Rearity_Frame=Resources.LoadAll<Sprite>(_PATH_DATA.Tex_Frame_Rearity);

		UserName.text=_User_DATA.user_name;
		Rank.text=""+_User_DATA.rank;
		// The string "null" means no icon is chosen, so no icon load is started.
		if(_User_DATA.User_Icon_Brirolio_Number!="null")
			AssetBundleCachingLoad.CallLoadSprite(User_Icon,_PATH_DATA.Tex_Brirolio_Thum+_User_DATA.User_Icon_Brirolio_Number,""+_User_DATA.User_Icon_Brirolio_Number,0,this);
		User_Icon_Frame.sprite=Array.Find(Rearity_Frame, sprite => sprite.name.Equals(_User_DATA.User_Icon_Frame_name));

		string jsonpath;
		jsonpath=Save_Json.FileLoad("exp");
		JsonData jsonData= JsonMapper.ToObject(jsonpath);
		// A missing or non-string "exp" value falls back to 0.
		try{
			_User_DATA.experience=int.Parse((string)jsonData["exp"]);
		}catch{
			_User_DATA.experience=0;
		}

		exp_text.text=(_User_DATA.experience) + "/" + _User_DATA.max_experience;
		exp_slider.value=(float)_User_DATA.experience/(float)_User_DATA.max_experience;
		stamina_slider.value=(float)_User_DATA.stamina/(float)_User_DATA.max_stamina;

		jsonpath=Save_Json.FileLoad("Achievement");
		jsonData=JsonMapper.ToObject(jsonpath);
		// The rank is written as a string into the first User_rank entry, and the file is saved
		// back.
		jsonData["User_rank"][0]["value"]=""+_User_DATA.rank;
		Save_Json.FileWrite("Achievement",JsonMapper.ToJson(jsonData));

		this.ObserveEveryValueChanged(_=>_User_DATA.stone)
			.Subscribe(_=>{
				stone.text=""+_User_DATA.stone;
			});
		this.ObserveEveryValueChanged(_=>_User_DATA.money)
			.Subscribe(_=>{
				money.text=""+_User_DATA.money;
			});
		this.ObserveEveryValueChanged(_=>_User_DATA.piece)
		    .Subscribe(_=>{
				piace.text=""+_User_DATA.piece;
		});
		// The slider moves 0.02 per frame only while the gap is over 0.02. For example, going from
		// 0.2 toward 30/60 = 0.5 takes 15 frames, and the slider stops within one step of the
		// target.
		this.UpdateAsObservable()
			.Where(_=>
				stamina_slider.value!=(float)_User_DATA.stamina/(float)_User_DATA.max_stamina)
			.Where(_=>
				Mathf.Abs(stamina_slider.value-(float)_User_DATA.stamina/(float)_User_DATA.max_stamina)>0.02f
			)
			.Subscribe(_=>{
				sliderChange();
		});
		this.ObserveEveryValueChanged(_=>_User_DATA.restStaminaTime)
			.Subscribe(_=>{
				restStaminaTimeText();
		});
		this.ObserveEveryValueChanged(_=>_User_DATA.stamina)
			.Subscribe(_=>{
			stamina_text.text=""+_User_DATA.stamina+"/"+_User_DATA.max_stamina;
		});
	}

	void sliderChange(){
		if((float)_User_DATA.stamina/(float)_User_DATA.max_stamina>stamina_slider.value)
			stamina_slider.value+=0.02f;
		else
			stamina_slider.value-=0.02f;
	}

	/// <summary>
	/// When full, the timer and its label are hidden. Otherwise the time shows as minutes:seconds,
	/// so 125 seconds becomes "2:05".
	/// </summary>
	void restStaminaTimeText(){
		if(_User_DATA.stamina>=_User_DATA.max_stamina){
			intervalTime.text="";
			ato.gameObject.SetActive(false);
		}else{
			ato.gameObject.SetActive(true);
			intervalTime.text=""+(_User_DATA.restStaminaTime/60)
				+":" + String.Format("{0:00}" , (_User_DATA.restStaminaTime%60));
		}
	}
}
