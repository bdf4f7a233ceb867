/*
 * Turns a sprite with a collider into a clickable menu button that also joins keyboard or joystick
 * navigation. Start adds an audio source, counts every Button in the scene and builds a
 * world-space text label. Update highlights whichever grouped button's position equals the shared
 * static ButtonIndex and moves that index with the vertical axis. Mouse hover writes the same
 * index. A click or the trigger key runs every entry in action_list through Actions.InvokeAction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(BoxCollider))]
public class Button : MonoBehaviour
{
	[SerializeField][Header("Key Trigger")]//keyboard or joytick key to trigger this button.
	public string m_TriggerKey;
	[SerializeField][Header("Button Customization")]
	public Font m_ButtonFont;
	[SerializeField]
	public string m_ButtonText;
	[SerializeField]
	public int m_ButtonTextSize;
	[SerializeField]
	public Color m_TextColour;
	[SerializeField]
	public bool m_ButtonIsPartOfGroup = false;//if it's not part of a group, then Index variable is ignored.
	/// <summary>
	/// Shared by every Button: the group position focused by keyboard or joystick. It is -1 after
	/// hovering a button outside any group, which matches no group button whose position is zero or
	/// more.
	/// </summary>
	[SerializeField]
	public static int ButtonIndex = 0;
	/// <summary>
	/// A grouped button has focus when this equals ButtonIndex. Navigation steps from 0 to
	/// number_of_buttons-1, so positions outside that range are never reached by the axis.
	/// </summary>
	[SerializeField]
	public int m_PositionInIndex = 0;
	/// <summary>
	/// Counted once in Start across all Button objects in the scene, grouped or not, and used as
	/// the upper limit for downward navigation.
	/// </summary>
	int number_of_buttons = 0;
	[SerializeField]
	public bool m_TintButtonOnHover = false;
	[SerializeField]
	public Color m_HoverTintColour = new Color(0.2f, 0.2f, 0.2f, 0.9f);
	[SerializeField]
	public Sprite m_ButtonDefaultSprite;
	[SerializeField]
	public Sprite m_ButtonHoverSprite;
	[SerializeField]
	public Sprite m_ButtonDownSprite;
	/// <summary>
	/// Set while the mouse is over this button and cleared on exit or when focus is lost; while
	/// set, the button stays highlighted and tinted whatever the group focus.
	/// </summary>
	bool selected;
	bool mouse_is_over;

	/// <summary>
	/// Re-opens navigation by calling cooldown; it only advances through the tick call at the top
	/// of Update.
	/// </summary>
	Timer cooldown_timer;

	[SerializeField][Header("Button SFX")]
	public AudioClip m_HoverSFX;
	[SerializeField]
	public AudioClip m_ClickSFX;
	AudioSource audio_primary;


	[SerializeField][Header("Actions")]
	public List<ButtonAction> action_list = new List<ButtonAction>();
	/// <summary>
	/// Assigned by ButtonInitializer.CreateButton from its page argument.
	/// </summary>
	public int m_PageOnForm;
	public Action action;

	/// <summary>
	/// Static, so only one navigation step is allowed per cooldown across all buttons: the first
	/// button whose Update sees axis input takes the step and starts its own timer.
	/// </summary>
	private static bool CooledDown = true;
	// Use this for initialization
	void Start ()
	{
		audio_primary = gameObject.AddComponent<AudioSource>();

		cooldown_timer = new Timer(400, () => cooldown());

		// Counted at this button's Start, so buttons created afterwards do not raise this button's
		// navigation limit.
		Button[] number_of_buttons_array = FindObjectsOfType(typeof(Button)) as Button[];
		foreach (Button child in number_of_buttons_array) {
			number_of_buttons++;
		}

		Debug.Log("There are " + number_of_buttons + " buttons");

		// give button text as a label
		GameObject go = new GameObject();
		// The label gets its own world-space canvas so it can be parented to the button and drawn
		// in the scene next to the sprite.
		Canvas canvas = go.AddComponent<Canvas>();
		canvas.transform.localPosition = new Vector3(0.00f, 0.00f, 0.01f);
		canvas.renderMode = RenderMode.WorldSpace;
		CanvasScaler scaler = go.AddComponent<CanvasScaler>();
		scaler.scaleFactor = 10f;
		scaler.dynamicPixelsPerUnit = 2f;
		scaler.referencePixelsPerUnit = 1000.0f;
		go.AddComponent<GraphicRaycaster>();
		go.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 3);
		go.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 3);
		GameObject go2 = new GameObject();
		go2.name = "Text";
		go2.transform.parent = go.transform;
		Text label = go2.AddComponent<Text>();
		go2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 3);
		go2.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 3);
		label.alignment = TextAnchor.MiddleCenter;
		label.horizontalOverflow = HorizontalWrapMode.Overflow;
		label.verticalOverflow = VerticalWrapMode.Overflow;
		Font arial_font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
		label.font = m_ButtonFont;
		label.fontSize = m_ButtonTextSize;
		label.text = m_ButtonText;
		label.enabled = true;
		label.color = m_TextColour;
		// Copying the sprite's sorting layer and order keeps the label in the same draw ordering
		// as the button sprite.
		go.GetComponent<Canvas>().sortingLayerName = this.GetComponent<SpriteRenderer>().sortingLayerName;
		go.GetComponent<Canvas>().sortingOrder = this.GetComponent<SpriteRenderer>().sortingOrder;
		go.name = "Text Label";
		// SetParent with false keeps local values; the next lines put the label at the button's
		// centre, 0.01 in front on z, at a fixed small scale.
		go.GetComponent<RectTransform>().SetParent(transform, false);
		go.transform.localPosition = new Vector3(0f, 0f,0f);
		go.transform.localScale = new Vector3(1 / transform.localScale.x*0.1f,1/transform.localScale.y*0.1f,1/transform.localScale.z*0.1f);
		go.GetComponent<RectTransform>().localScale = new Vector3(0.002f, 0.002f, 0.002f);
		go.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f,-0.01f);


	}
	
	void Update() {

		cooldown_timer.tick();
		// Focus comes either from group navigation or from the mouse, and highlight is re-applied
		// every frame while it lasts.
		if ((m_ButtonIsPartOfGroup && this.m_PositionInIndex == Button.ButtonIndex) || selected)
		{
				highlight();

				// An empty trigger name means this button has no key; otherwise it is read as an
				// Input Manager button name.
				if (this.m_TriggerKey != string.Empty && Input.GetButtonDown(this.m_TriggerKey)) {


					this.TriggerActions();
					// This click sound plays only for keyboard or joystick focus and is skipped
					// while the mouse has selected the button.
					if (m_ClickSFX != null && !selected)
					{
						this.audio_primary.clip = m_ClickSFX;
						this.audio_primary.Play();
					}
				}




		} else { // button is not in focus, deselect it and unhighlight it
			// Cleared before unhighlight so the tint is also reset to white.
			selected = false;
			unhighlight();
		}

		if (selected) {
			highlight();
		}

		// Positive vertical input moves focus up (index minus one) and negative moves it down, one
		// step per cooldown. With three buttons, pushing down at index 2 does nothing because 2 <
		// 2 fails. At -1, after hovering an ungrouped button, pushing down sets index 0.
		float yAxis = Input.GetAxis("Vertical");

		if (yAxis > 0 && ButtonIndex >= 1 && CooledDown) {
			CooledDown = false;
			cooldown_timer.start ();
			ButtonIndex--;  // go up one step.

			if (m_HoverSFX != null)
			{
				this.audio_primary.clip = m_HoverSFX;
				this.audio_primary.Play();
			}
		} else if (yAxis < 0 && ButtonIndex < this.number_of_buttons-1 && CooledDown) {
			CooledDown = false;
			cooldown_timer.start ();
			ButtonIndex++;  // Go down one button

			if (m_HoverSFX != null)
			{
				this.audio_primary.clip = m_HoverSFX;
				this.audio_primary.Play();
			}
		}


		
	}

	/// <summary>
	/// Hides the sprite and stops Update; OnMouseOver and OnMouseDown also return early while the
	/// component is disabled.
	/// </summary>
	public void Disable()
	{

		GetComponent<SpriteRenderer>().enabled = false;
		this.enabled = false;

	}
	public void Enable (){
		
		GetComponent<SpriteRenderer>().enabled = true;
		this.enabled = true;
	
	}

	void OnMouseOver()
	{
		if (this.enabled) {
			if (m_HoverSFX != null && !this.audio_primary.isPlaying && !selected)
			{
				this.audio_primary.clip = m_HoverSFX;
				this.audio_primary.Play();
			}
			highlight();

			selected = true;
			mouse_is_over = true;

			// Hovering moves the shared focus here, so keyboard or joystick navigation continues
			// from this button.
			if (m_ButtonIsPartOfGroup) {
				ButtonIndex = m_PositionInIndex;

			} else {
				ButtonIndex = -1;

			}
		}

	}

	void OnMouseExit()
	{
		// Clearing selected first lets unhighlight reset the colour to white.
		selected = false;
		mouse_is_over = false;

		unhighlight();
	}
	/// <summary>
	/// Swaps in the hover sprite when one is set. Applies the hover colour's RGB at full alpha,
	/// because the three-argument Color constructor sets alpha to 1.
	/// </summary>
	void highlight()
	{

		if (m_ButtonHoverSprite != null){
			GetComponent<SpriteRenderer>().sprite = m_ButtonHoverSprite;
		}
		if (m_TintButtonOnHover || selected)
		{
			GetComponent<SpriteRenderer>().color = new Color(m_HoverTintColour.r, m_HoverTintColour.g, m_HoverTintColour.b);
		}


	}
	/// <summary>
	/// Restores the default sprite when one is set. The colour resets only when not selected, so
	/// callers clear selected first.
	/// </summary>
	void unhighlight()
	{
		if (m_ButtonDefaultSprite != null) {
			GetComponent<SpriteRenderer>().sprite = m_ButtonDefaultSprite;
		}
		if (!selected)
		{
			GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
	}
	/// <summary>
	/// Timer callback that lets any button take the next navigation step.
	/// </summary>
	void cooldown()
	{
		CooledDown = true;

	}

	/// <summary>
	/// Unlike the trigger key path, the click sound here plays whenever a clip is set.
	/// </summary>
	void OnMouseDown()
	{
		if (!this.enabled)
			return;

		if (m_ClickSFX != null)
		{
			this.audio_primary.clip = m_ClickSFX;
			this.audio_primary.Play();
		}
		TriggerActions();
	}

	/// <summary>
	/// Runs the actions in list order, passing each enum value with its id string to
	/// Actions.InvokeAction; an empty list does nothing.
	/// </summary>
	void TriggerActions()
	{
		for (int i = 0; i < action_list.Count; i++){
			ButtonAction.action final_action = action_list[i].current_action;
			
			string final_action_id = action_list[i].action_id;
			Actions.InvokeAction(final_action, final_action_id);
			Debug.Log("TRIGGERING ACTION: " + final_action + "Action ID: " + final_action_id);
		}
	}
}
