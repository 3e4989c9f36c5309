/*
 * Forwards a click to UniStoreOpener.OpenStore.
 */
using UnityEngine;

public class OpenAppGoogleStore : MonoBehaviour {

    private const string itunesAppId = "";
	public void Onclick()
	{
        UniStoreOpener.OpenStore ();
	}

}
