/*
 * Downloads and caches the game's asset bundles and serves assets from them, as a singleton that
 * survives scene loads. Sync asks the server for the bundle list. HandleResponse takes the reply,
 * records the count and starts PatchProcessCO, which walks the bundle records by id, downloads
 * those marked dirty and stores each loaded bundle on its record. State moves through Query,
 * Response, Patch and Ready, firing the matching event at each step. Get waits for Ready, running
 * Sync first if no bundle records exist, then loads a named asset from a bundle and hands the
 * result to a listener.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SIABM : MonoBehaviour, INetworkResponseListener
{
    public enum EID
    {
        AtlasAccessoryIcons = 1,
        AtlasHexBlockConstruction,
        AtlasHexBlockConstructionOptions,
        AtlasHexBlocks,
        AtlasHumanIcons,
        DomainHexBlockConstruction,
        DominationStages,
        DominationWeathers,
        Effects,
        HorseModels,
        HumanModels,
        Musics,
        ShaderList,
        SkillModels,
        Sounds,
        Textures,
    }

    public enum EState
    {
        None,

        Query,

        Response,
        Patch,

        Ready,
    }

    public enum EABMResponseType
    {
        SUCCESS,
        FAILED,
    }

    public delegate void OnQueryHandler();
    public event OnQueryHandler OnQuery;

    public delegate void OnResponseHandler();
    public event OnResponseHandler OnResponse;

    public delegate void OnPatchStartHandler();
    public event OnPatchStartHandler OnPatchStart;

    public delegate void OnPatchEndHandler();
    public event OnPatchEndHandler OnPatchEnd;

    public delegate void OnReadyHandler();
    public event OnReadyHandler OnReady;

    /// <summary>
    /// Set in Awake, so the most recent SIABM to wake replaces any earlier one.
    /// </summary>
    private static SIABM instance;
    public static SIABM Instance { get { return instance; } }

    private EState state;
	public EState State { get { return state; } }

	// Download progress
	public int PatchTotalCount;
	/// <summary>
	/// Index of the bundle being processed; the patch loop runs while it is below PatchTotalCount.
	/// </summary>
	public int PatchCount;

	/// <summary>
	/// The download in flight, read by Update for progress and cleared when the patch coroutine
	/// ends.
	/// </summary>
	private WWW syncWWW;
	private bool verbose;

	// INetworkResponseListener
	void INetworkResponseListener.HandleResponse(INetworkResponse response)
	{
		int code = response.GetCODE();
		string cmd = response.GetCMD();
		string msg = response.GetMSG();
		JsonData data = (response.GetData() as JsonData);
		ENetworkResponseType valid = response.GetValid();

		// Only the bundle-list reply is handled; other commands are ignored.
		switch (cmd)
		{
		case "list_asset_bundles":
			{
				// A failed reply gives a count of 0 and goes straight to Ready below, so code
				// waiting on Ready continues with no bundles downloaded.
				PatchTotalCount = (valid == ENetworkResponseType.SUCCESS) ? (int)data["num"] : 0;

				state = EState.Response;
				if (OnResponse != null)
				{
					OnResponse();
				}

				if (valid == ENetworkResponseType.SUCCESS)
				{
					// Patching runs as a separate coroutine, so Ready and OnReady come later, from
					// PatchProcessCO.
					StartCoroutine(PatchProcessCO(data));
				}
				else
				{
					state = EState.Ready;
					if (OnReady != null)
					{
						OnReady();
					}
				}
			}
			break;
		}
	}

	// Unity
	private void Awake()
	{
		instance = this;
		// Keeps this component alive across scene loads.
		DontDestroyOnLoad(this);
	}

    public IEnumerator Sync(bool verbose = true)
    {
		// Stored for PatchProcessCO, which picks the centre-text or the loading-count display from
		// it.
		this.verbose = verbose;

		// Counters are reset before the query so the progress display and the patch loop start
		// from zero.
		PatchCount = 0;
		PatchTotalCount = 0;

        state = EState.Query;
        if (OnQuery != null)
        {
            OnQuery();
        }

        // Waits only for the list command's coroutine; the reply arrives through HandleResponse.
        yield return StartCoroutine(SINETCMD.Instance.list_asset_bundles(this));
        yield break;
    }

    private void Update()
    {
		// Feeds the active download's progress to the centre progress bar each frame until it
		// finishes.
		if (syncWWW != null && syncWWW.isDone == false)
		{
			SIUI.Instance.CenterProgress(syncWWW.progress);
		}
    }

    private IEnumerator PatchProcessCO(JsonData data)
    {
		state = EState.Patch;
		if (OnPatchStart != null)
		{
			OnPatchStart();
		}

		// The state checks stop the loop early when state leaves Patch; OnPatchEnd and OnReady are
		// then not fired from here.
		while (PatchCount < PatchTotalCount)
		{
			if (state != EState.Patch)
			{
				break;
			}

			// Bundle ids start at 1, so PatchCount 0 reads id 1, the same numbering as EID. With
			// 16 bundles the verbose text runs from (0/15) to (15/15).
			SIDEFINE.AssetBundleData abd = SIINFO.Instance.GetData(SIINFO.EDataType.AssetBundleData, PatchCount + 1) as SIDEFINE.AssetBundleData;
			if (verbose == true)
			{
				SIUI.Instance.CenterText(abd.name + " (" + PatchCount + "/" + (PatchTotalCount - 1) + ")");
			}
			else
			{
				SIUI.Instance.LoadingCountText(PatchCount.ToString() + " / " + PatchTotalCount);
			}
            
			// Bundles not marked dirty are skipped but still counted, so progress moves past them.
			if (abd.dirty == true)
			{
                // Caching must be ready before LoadFromCacheOrDownload; the wait gives up if the
                // state changes.
                while (!Caching.ready)
                {
					if (state != EState.Patch)
					{
						break;
					}
					yield return null;
                }

                // The version number decides whether the cached copy is reused or the bundle is
                // fetched again from the CDN.
                syncWWW = WWW.LoadFromCacheOrDownload(SINET.SERVER_CDN + abd.name, abd.version);

				if (state != EState.Patch)
				{
					break;
				}

				yield return syncWWW;
				if (syncWWW.error != null )
				{
					Debug.Log(abd.name);
					Debug.Log("WWW download: " + syncWWW.error);
				}
                // After an error the bundle may be null, and Get then reports FAILED for this id.
                abd.bundle = syncWWW.assetBundle;
                // A failed download stays dirty, so a later Sync fetches it again.
                abd.dirty = (syncWWW.error != null);
            }
            // Fills the bar once per bundle, skipped ones included, then waits for the frame end
            // so the UI can draw it.
            SIUI.Instance.CenterProgress(1.0f);
            yield return new WaitForEndOfFrame();
            PatchCount++;
        }
		if (verbose == true)
		{
			SIUI.Instance.CloseCenterText();
		}
		else
		{
			SIUI.Instance.CloseLoadingCountText();
		}

		// Ready and its events are set only when the loop ended with state still Patch.
		if (state == EState.Patch)
		{
			if (OnPatchEnd != null)
			{
				OnPatchEnd();
			}

			state = EState.Ready;
			if (OnReady != null)
			{
				OnReady();
			}
		}

		syncWWW = null;
	}

    public interface IABMResponse
    {
        AssetBundle GetAssetBundle();
        UnityEngine.Object GetObj();
        string GetBundleName();
        int GetVersion();
        EABMResponseType GetValid();
    }

    /// <summary>
    /// Result handed to an IABMResponseListener; it starts as FAILED and becomes SUCCESS only when
    /// Get finds a loaded bundle.
    /// </summary>
    public class ABMResponse : IABMResponse
    {
        public AssetBundle bundle;
        public UnityEngine.Object obj;
        public string bundleName;
        public int version;
        public EABMResponseType valid;

        public ABMResponse()
        {
            valid = EABMResponseType.FAILED;
        }

        AssetBundle IABMResponse.GetAssetBundle()
        {
            return bundle;
        }

        UnityEngine.Object IABMResponse.GetObj()
        {
            return obj;
        }

        string IABMResponse.GetBundleName()
        {
            return bundleName;
        }

        int IABMResponse.GetVersion()
        {
            return version;
        }

        EABMResponseType IABMResponse.GetValid()
        {
            return valid;
        }
    }

    public interface IABMResponseListener
    {
        void HandleResponse(IABMResponse response);
    }

    /// <summary>
    /// Loads asset_name of the given type from bundle id and calls the listener with the result,
    /// whether or not the load succeeded.
    /// </summary>
    public IEnumerator Get(IABMResponseListener listener, int id, string asset_name, Type type, bool isAsync = true)
    {
        if (SIINFO.Instance.DictAssetBundleData.Count == 0)
        {
            // Sync returns once the list request finishes, but patching continues in its own
            // coroutine, hence the wait for Ready below.
            yield return StartCoroutine(Sync());
        }

        while (State != EState.Ready)
        {
            yield return null;
        }

        ABMResponse response = new ABMResponse();

        SIDEFINE.AssetBundleData abd = SIINFO.Instance.GetData(SIINFO.EDataType.AssetBundleData, id) as SIDEFINE.AssetBundleData;
        // An unknown id, or a package whose download failed, gives FAILED with no bundle or
        // object. The listener is called in both cases.
        if (abd != null && abd.bundle != null)
        {
            response.valid = EABMResponseType.SUCCESS;
            response.bundleName = abd.name;
            response.bundle = abd.bundle;

            // With isAsync true the coroutine yields on LoadAsync until the request completes;
            // with false, Load returns the object in this frame.
            if (isAsync == true)
            {
                Debug.Log(asset_name);
                AssetBundleRequest request = response.bundle.LoadAsync(asset_name, type);
                yield return request;

                // The asset can be null if the bundle holds nothing of that name and type, even
                // though valid is SUCCESS.
                response.obj = request.asset;
            }
            else
            {
                response.obj = response.bundle.Load(asset_name, type);
            }
        }
        else
        {
            response.valid = EABMResponseType.FAILED;
        }

        if (listener != null)
        {
            listener.HandleResponse(response);
        }
    }
}
