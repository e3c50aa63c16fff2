/*
 * Sky zone trigger. When the Police enters, it fades the sky to m_Color over 1.2s, fades the
 * optional extra skies in or out according to haveOtherSky, and plays or stops the optional
 * particles according to particlePlay.
 */
using UnityEngine;

public class SkyColorEvent : MonoBehaviour {

	public GameObject m_Sky;
	public Color m_Color;

	//是否有其他天空
	public bool haveOtherSky = false;
	public GameObject otherSky_1;
	public GameObject otherSky_2;

	//是否存在粒子
	public bool particlePlay;
	public ParticleSystem m_Particle;

	void Start () 
	{
		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				// A sky already at the target color means this zone is already applied, so
				// re-entering starts no tweens.
				if(m_Sky.GetComponent<SpriteRenderer>().color == m_Color)
				{
					return ;
				}
				TweenColor.Begin(m_Sky, 1.2f, m_Color);

				OtherSkyChange();
				ParticleChange();
			}
		};
	}

	//其他天空变化
	void OtherSkyChange()
	{
		if(otherSky_1 == null)
		{
			return ;
		}
		if(haveOtherSky)
		{
			TweenAlpha.Begin (otherSky_1, 1.2f, 1f);
			TweenAlpha.Begin (otherSky_2, 1.2f, 1f);
		}
		else
		{
			TweenAlpha.Begin (otherSky_1, 1.2f, 0f);
			TweenAlpha.Begin (otherSky_2, 1.2f, 0f);
		}
	}

	//粒子
	void ParticleChange()
	{
		if(m_Particle == null)
		{
			return ;
		}
		if(particlePlay)
		{
			m_Particle.Play ();
		}
		else
		{
			m_Particle.Stop ();
		}
	}
}
