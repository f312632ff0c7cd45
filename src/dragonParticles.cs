/*
 * The particles of the dragon (on-fire) bar, on GamePlayUI/BottomUI/Dragon. The bar's scale runs
 * from 1 (empty) to 0 (full); MoveBarParticle keeps the "ParticleBar" glow at the edge of the
 * fill, OnFireBarFull lights the "OnFireParticles" when the bar is full and the dragon can be
 * set on fire, and deactivateOnFireParticles puts them out when the fire starts.
 */
using UnityEngine;

public class dragonParticles : MonoBehaviour
{
	public Transform ParticleBar;
	public GameObject OnFireParticles;
	// local x of ParticleBar at an empty and at a full bar
	public float EmptyX = -1f;
	public float FullX = 1f;
	public float MoveTime = 0.5f;

	void Awake()
	{
		if (ParticleBar == null)
			ParticleBar = transform.FindChild("ParticleBar");
		if (OnFireParticles == null && transform.FindChild("OnFireParticles") != null)
			OnFireParticles = transform.FindChild("OnFireParticles").gameObject;
	}

	public void MoveBarParticle(float scaleVal)
	{
		// the bar and its percentage follow the new value (GamePlay.saveDragonBar keeps the bar's scale)
		transform.FindChild("DragonBar").localScale = new Vector3(scaleVal, 1f, 1f);
		transform.FindChild("txt-DragonBar").GetComponent<TextMesh>().text = Mathf.FloorToInt(100f - scaleVal * 100f) + "%";
		if (ParticleBar == null)
			return;

		float fill = 1f - Mathf.Clamp01(scaleVal);
		float x = EmptyX + (FullX - EmptyX) * fill;
		iTween.Stop(ParticleBar.gameObject);
		iTween.MoveTo(ParticleBar.gameObject, iTween.Hash("x", x, "islocal", true, "time", MoveTime, "easetype", iTween.EaseType.easeOutQuad));
	}

	public void OnFireBarFull()
	{
		if (OnFireParticles != null)
			OnFireParticles.SetActive(true);
	}

	public void deactivateOnFireParticles()
	{
		if (OnFireParticles != null)
			OnFireParticles.SetActive(false);
	}
}
