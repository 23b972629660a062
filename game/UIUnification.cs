/*
 * Shows and hides its own GameObject. Activating it plays the Win sound and starts a coroutine
 * that deactivates it again after 3.5 seconds; Start and Update do nothing.
 */
using System.Collections;

public class UIUnification : UnityEngine.MonoBehaviour
{
	public void SetActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
        
        if (isActive == true)
        {
            SISOUND.Instance.Play(SISOUND.ESoundName.Win, SIINFO.Instance.effectVolume);
            StartCoroutine(Close());
        }
	}
    
    IEnumerator Close()
    {
        yield return new UnityEngine.WaitForSeconds(3.5f);
        SetActive(false);
    }
	
	void Start ()
	{
        
    }
    
    void Update()
    {
        
    }
}
