/*
 * A form renders its button initializers on Start and takes the focus. It shows one page at a time
 * by enabling the buttons whose page matches m_Page and disabling the rest. NextPage counts up
 * from 0 to the highest page and then wraps back to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class Form : MonoBehaviour
{
	public static List<GameObject> Children = new List<GameObject>();
	public static string FormInFocus;

	[SerializeField]
	public string m_FormID;
	[SerializeField]
	public Text m_FormText;
	[SerializeField]
	public List<ButtonInitializer> m_Buttons = new List<ButtonInitializer>();
	public int m_Page = 0;

	void Start()
	{
		FormInFocus = m_FormID;
		foreach (ButtonInitializer initializer in m_Buttons)
		{
			initializer.Render();
		}
		show_page();
	}

	public static Form GetFormFromID(string id)
	{
		// Inactive forms are searched too, so a closed form can still be reopened.
		foreach (Form form in FindObjectsOfType(typeof(Form), true))
		{
			if (form.m_FormID == id)
			{
				return form;
			}
		}
		return null;
	}

	public void NextPage()
	{
		m_Page = m_Page < m_Buttons.Max(b => b.Page) ? m_Page + 1 : 0;
		show_page();
	}

	public void Open()
	{
		gameObject.SetActive(true);
		FormInFocus = m_FormID;
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	void show_page()
	{
		foreach (ButtonInitializer initializer in m_Buttons)
		{
			Button button = initializer.button.GetComponent<Button>();
			if (button.m_PageOnForm == m_Page)
			{
				button.Enable();
			}
			else
			{
				button.Disable();
			}
		}
	}
}
