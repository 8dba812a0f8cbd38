/*
 * Tracks stamina between zero and three and mirrors it in a row of UI icons. Eating raises it and
 * each sonar pulse lowers it. Every change goes through IncreaseStamina or DecreaseStamina, which
 * clamp the value and then repaint the icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class HungerSystem : MonoBehaviour {

	private float maximumStamina = 3; // Maximum life, the starting health is set to it
	private float minimumStamina;
	private float m_stamina = 3;
	
	//DEBUG
	private bool debugHunger = true;

	public List<Image> staminaIcons;

	// Use this for initialization
	void Start () {
		m_stamina = maximumStamina;
	}
	
	// Update is called once per frame
	void Update () {

	}

	private void DebugStamina()
	{
		if( !debugHunger )
		{
			return;
		}
		else
		{
			Debug.Log("Stamina: " + this.m_currentStamina );			
		}
	}
	
	public void IncreaseStamina(float amount)
	{
		Debug.Log( "INCREASE STAMINA: " + m_currentStamina + "   INCREASE: " + amount);

		m_currentStamina += amount;

		if( m_currentStamina > maximumStamina )
		{
			m_currentStamina = maximumStamina;
		}
		SetStaminaImages();
	}
	
	public void DecreaseStamina(float amount)
	{
		m_currentStamina -= amount;		
		
		if( m_currentStamina <= 0 )
		{
			m_currentStamina = 0;
		}
		SetStaminaImages();
	}
    
	public float m_currentStamina 
    {
		get {return m_stamina;} 
		set {m_stamina = value;} 
	}

	/// <summary>
	/// Icon i is shown when i is below the stamina, so stamina 2 lights icons 0 and 1 and hides
	/// icon 2. The loop runs up to maximumStamina, so staminaIcons must hold at least three images.
	/// </summary>
	void SetStaminaImages()
	{
		Debug.Log("CURRENT STAMINA: " + m_currentStamina);
		for (int i = 0; i < maximumStamina; i++)
		{
			if (i < m_currentStamina)
			{
				staminaIcons[i].color = new Color(0, 0, 0, .9f);
			}
			else
			{
				staminaIcons[i].color = new Color(0, 0, 0, 0);
			}
		}
	}
}
