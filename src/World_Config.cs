using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000153 RID: 339
public class World_Config : MonoBehaviour
{
	// Token: 0x04000E5E RID: 3678
	public MUSIC_DATA _MUSIC_DATA;

	// Token: 0x04000E5F RID: 3679
	public User_DATA _User_DATA;

	// Token: 0x04000E60 RID: 3680
	public Brirolio_DATA _Brirolio_DATA;

	// Token: 0x04000E61 RID: 3681
	public PATH_DATA _PATH_DATA;

	// Token: 0x04000E62 RID: 3682
	public Text Hight_score;

	// Token: 0x04000E63 RID: 3683
	public Text Music_title;

	// Token: 0x04000E64 RID: 3684
	public Text Compoer;

	// Token: 0x04000E65 RID: 3685
	private AudioClip Audio;

	// Token: 0x04000E66 RID: 3686
	public AudioSource _AudioSource;

	// Token: 0x04000E67 RID: 3687
	public StaminaController _StaminaController;

	// Token: 0x04000E68 RID: 3688
	public ChangeSpeed _ChangeSpeed;
}
