/*
 * Loads the two UI icon atlases from asset bundles once the bundle manager is ready and serves
 * them by EAtlas key. Start polls SIABM each frame until it is Ready, then requests each atlas in
 * turn. It sets Ready only after both atlases are stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SIATLAS : MonoBehaviour
{
    public enum EAtlas
    {
        HumanIcons,
        AccessoryIcons,
    }

    private static SIATLAS instance;
    public static SIATLAS Instance { get { return instance; } }

    public bool Ready = false;

    private Dictionary<EAtlas, UIAtlas> dictAtlas = new Dictionary<EAtlas, UIAtlas>();

    // Unity
    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

	// Update 전에 호출, Awake 후에 호출
	private IEnumerator Start()
	{
		while (true)
		{
			if (SIABM.Instance.State == SIABM.EState.Ready)
			{
				break;
			}
			yield return null;
		}

		dictAtlas.Clear();

        // One listener is reused, and each Get overwrites its response, so the response is read
        // right after each call returns.
        AssetBundleListener assetBundleListener = new AssetBundleListener();

        // Retries until the load succeeds, so Ready stays false while the bundle keeps failing.
        while (true)
		{
			yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.AtlasHumanIcons, "atlas_human_icons", typeof(UIAtlas)));
			
			if (assetBundleListener.response.GetValid() == SIABM.EABMResponseType.SUCCESS)
			{
                UIAtlas atlas = assetBundleListener.response.GetObj() as UIAtlas;
				dictAtlas.Add(EAtlas.HumanIcons, atlas);
				break;
			}
		}

		while (true)
		{
			yield return StartCoroutine(SIABM.Instance.Get(assetBundleListener, (int)SIABM.EID.AtlasAccessoryIcons, "atlas_accessory_icons", typeof(UIAtlas)));

			if (assetBundleListener.response.GetValid() == SIABM.EABMResponseType.SUCCESS)
			{
                UIAtlas atlas = assetBundleListener.response.GetObj() as UIAtlas;
				dictAtlas.Add(EAtlas.AccessoryIcons, atlas);
				break;
			}
		}

		Ready = true;
	}

    private class AssetBundleListener : SIABM.IABMResponseListener
    {
        public SIABM.IABMResponse response;

        void SIABM.IABMResponseListener.HandleResponse(SIABM.IABMResponse response)
        {
            this.response = response;
        }
    }

	/// <summary>
	/// Returns null for an atlas that is not loaded yet.
	/// </summary>
	public UIAtlas GetAtlas(EAtlas eAtlas)
	{
		UIAtlas returnRef = null;
		dictAtlas.TryGetValue(eAtlas, out returnRef);
		return returnRef;
	}
}
