/*
 * Turns a button action and its string id into an effect: loading a scene, saving the joystick
 * mode, opening a URL, paging, closing or opening a form, setting the focused form's text, or
 * starting a Fade. Fade lowers a volume by the frame time each frame, so from full volume 1 it
 * takes one second. A music fade then stops the music, while a listener fade loads m_Scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Actions
{
	public static void InvokeAction(ButtonAction.action action, string id)
	{
		switch (action)
		{
			case ButtonAction.action.action_load_scene:
				SceneManager.LoadScene(id);
				break;
			case ButtonAction.action.action_scene_manager_fadeout:
				new GameObject("Fade").AddComponent<Fade>().m_Scene = id;
				break;
			case ButtonAction.action.action_set_joystick_mode_toregistry:
				PlayerPrefs.SetString("JoystickMode", id);
				break;
			case ButtonAction.action.action_open_url:
				Application.OpenURL(id);
				break;
			case ButtonAction.action.action_set_form_text:
				// Here id is the new text, and the form changed is the one named by FormInFocus.
				Form.GetFormFromID(Form.FormInFocus).m_FormText.text = id;
				break;
			case ButtonAction.action.action_set_form_next_page:
				Form.GetFormFromID(id).NextPage();
				break;
			case ButtonAction.action.action_close_form:
				Form.GetFormFromID(id).Close();
				break;
			case ButtonAction.action.action_open_form:
				Form.GetFormFromID(id).Open();
				break;
			case ButtonAction.action.action_fade_out_music:
				new GameObject("Fade").AddComponent<Fade>().m_Music = GameObject.Find(id).GetComponent<AudioSource>();
				break;
		}
	}
}

public class Fade : MonoBehaviour
{
	public AudioSource m_Music;
	public string m_Scene;

	void Update()
	{
		if (m_Music != null)
		{
			m_Music.volume -= Time.deltaTime;
			if (m_Music.volume <= 0)
			{
				m_Music.Stop();
				Destroy(gameObject);
			}
		}
		else
		{
			AudioListener.volume -= Time.deltaTime;
			if (AudioListener.volume <= 0)
			{
				AudioListener.volume = 1;
				SceneManager.LoadScene(m_Scene);
			}
		}
	}
}
