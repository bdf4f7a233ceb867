/*
 * Describes a button prefab to spawn onto a form and performs the spawn. ButtonAction pairs an
 * action enum value with an id string. Render loads the prefab from Resources, parents it under
 * the form found by id, places it, and fills its action_list with one ButtonAction per listed enum
 * value.
 */
using UnityEngine;

[System.Serializable]
public class ButtonAction{
	
	[SerializeField]
	public action current_action;
	[SerializeField]
	public string action_id;

	public ButtonAction(action action_arg)
	{
		current_action = action_arg;

	}

	/// <summary>
	/// Values after action_scene_manager_fadeout count on from 4, so
	/// action_set_joystick_mode_toregistry is 5 and action_fade_out_music is 11. Unity stores enum
	/// fields as these integers, so reordering changes saved choices.
	/// </summary>
	public enum action
	{
		action_void,
		action_load_scene,
		action_scene_manager_fadeout = 4,
		action_set_joystick_mode_toregistry,
		action_open_url,
		action_set_form_text,
		action_set_form_next_page,
		action_close_form,
		action_open_form,

		action_fade_out_music
	}
}

[System.Serializable]
public class ButtonInitializer
{
    public string m_ButtonPathInResources;
    public Vector3 m_ButtonPosition;
	public Vector3 m_ButtonScale;
	public GameObject button;
	public ButtonAction.action[] m_ButtonActions;
    public string m_PresetForm;
    public int Page;


    public ButtonInitializer(string path, Vector3 pos, Vector3 scale, ButtonAction.action[] action, string formid, int page)
    {

        this.m_ButtonPathInResources = path;
        this.m_ButtonPosition = pos;
        this.m_ButtonScale = scale;
        this.m_ButtonActions = action;
        this.m_PresetForm = formid;
        this.Page = page;


    }


    public void CreateButton(string path, Vector3 pos, Vector3 scale, ButtonAction.action[] action, string formid, int page)
    {

        // The path is resolved inside a Resources folder. The prefab must carry a Button
        // component, since every following line reads it.
        this.button = GameObject.Instantiate(Resources.Load(path)) as GameObject;
        Form.Children.Add(this.button);
		// Scale, position and zero rotation are set after parenting, so they are relative to the
		// form's transform.
		this.button.GetComponent<Button >().transform.parent = Form.GetFormFromID(formid).gameObject.transform;
		this.button.GetComponent<Button >().transform.localScale = scale;
		this.button.GetComponent<Button >().transform.localPosition = pos;
		this.button.GetComponent<Button >().transform.localEulerAngles = new Vector3(0f,0f,0f);
        this.button.GetComponent<Button>().m_PageOnForm = page;

        // Each enum value becomes its own ButtonAction whose id is the form id, so two values give
        // two entries that both name the same form.
        for (int i = 0; i < action.Length; i++)
        {
            Button newButton = button.GetComponent<Button>();

            ButtonAction newActionObject = new ButtonAction(action[i]);
            newActionObject.action_id = formid;
            Debug.Log("The ID we are assigning button is: " + formid);
            newButton.action_list.Add(newActionObject);

        }



    }
    /// <summary>
    /// Takes Form.FormInFocus at call time as the form id, so the button goes onto whichever form
    /// has focus when Render runs.
    /// </summary>
    public void Render()
    {
        CreateButton(this.m_ButtonPathInResources, this.m_ButtonPosition, this.m_ButtonScale, this.m_ButtonActions, Form.FormInFocus, this.Page);
    }
}
