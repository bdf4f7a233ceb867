/*
 * xUnit tests that drive the game classes through the engine stub: frames come from Engine.Frame,
 * input from the static Input sets, and clicks and hovers from SendMessage. The constructor resets
 * the shared static state before each test. A scene load drops every object; axes, held buttons,
 * the button focus and the form children are cleared; and the frame time is set to 0.1 s, so ten
 * frames make one second. Parallel runs are turned off because all tests share this static state.
 * Helpers build buttons, a three-button form, vehicles and the player rig.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static ButtonAction.action;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	static readonly Sprite normal = new Sprite(), hover = new Sprite();
	/// <summary>
	/// 44100 samples at 44100 Hz give one-second clips, so a sound started in one step is still
	/// playing when it is checked a few frames later.
	/// </summary>
	static readonly AudioClip hover_sfx = AudioClip.Create("hover", 44100, 1, 44100, false), click_sfx = AudioClip.Create("click", 44100, 1, 44100, false);

	public GameTests()
	{
		SceneManager.LoadScene("Test");
		Input.axes.Clear();
		Input.held.Clear();
		Button.ButtonIndex = 0;
		Form.Children.Clear();
		Time.deltaTime = 0.1f;
	}

	static void frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame();
		}
	}

	static void click(Component target)
	{
		target.gameObject.SendMessage("OnMouseDown");
	}

	/// <summary>
	/// Makes a grouped button at the given focus position, tinted on hover, with both sprites and
	/// both sounds set and one ButtonAction for each action and id pair.
	/// </summary>
	static Button button(int position, params (ButtonAction.action action, string id)[] actions)
	{
		Button b = new GameObject("Button " + position).AddComponent<Button>();
		b.m_PositionInIndex = position;
		(b.m_ButtonDefaultSprite, b.m_ButtonHoverSprite, b.m_TintButtonOnHover, b.m_ButtonIsPartOfGroup) = (normal, hover, true, true);
		(b.m_HoverSFX, b.m_ClickSFX) = (hover_sfx, click_sfx);
		b.action_list.AddRange(actions.Select(a => new ButtonAction(a.action) { action_id = a.id }));
		return b;
	}

	static void assert_highlighted(Button b, bool highlighted)
	{
		SpriteRenderer sprite = b.GetComponent<SpriteRenderer>();
		Assert.Equal(highlighted ? hover : normal, sprite.sprite);
		// A highlighted button shows the hover sprite tinted to 0.2 grey; otherwise it shows the
		// normal sprite in white.
		Assert.Equal(highlighted ? new Color(0.2f, 0.2f, 0.2f) : new Color(1, 1, 1), sprite.color);
	}

	static void assert_playing(Button b, AudioClip clip)
	{
		AudioSource audio = b.GetComponent<AudioSource>();
		Assert.True(audio.isPlaying && audio.clip == clip);
	}

	[Fact]
	public void Start_puts_the_button_text_on_a_world_space_label()
	{
		Button b = button(0);
		(b.m_ButtonText, b.m_ButtonTextSize, b.m_TextColour) = ("Play", 30, new Color(1, 0, 0));
		b.GetComponent<SpriteRenderer>().sortingOrder = 3;
		// The first frame starts the button, which builds a Text Label child with a world space
		// canvas that copies the sprite's sorting order, and a Text child under it holding the
		// button's text, size and colour.
		Engine.Frame();
		Transform label = b.transform.Find("Text Label");
		Assert.Equal((RenderMode.WorldSpace, 3), (label.GetComponent<Canvas>().renderMode, label.GetComponent<Canvas>().sortingOrder));
		Text text = label.Find("Text").GetComponent<Text>();
		Assert.Equal(("Play", 30, new Color(1, 0, 0)), (text.text, text.fontSize, text.color));
	}

	[Fact]
	public void Vertical_axis_moves_the_focus_once_per_cooldown_within_bounds()
	{
		Button[] buttons = { button(0), button(1), button(2) };
		// At index 0, pushing up keeps the focus at the lower bound.
		Input.axes["Vertical"] = 1;
		Engine.Frame();
		Assert.Equal(0, Button.ButtonIndex);
		// Pushing down moves the focus at once and plays the hover clip on buttons[0].
		Input.axes["Vertical"] = -1;
		Engine.Frame();
		Assert.Equal(1, Button.ButtonIndex);
		assert_playing(buttons[0], hover_sfx);
		// While the axis is held, the next three frames leave the focus in place; ten more frames
		// bring it to 2, the last position, and ten frames pushing up bring it back to 0.
		frames(3);
		Assert.Equal(1, Button.ButtonIndex);
		assert_highlighted(buttons[1], true);
		assert_highlighted(buttons[0], false);
		frames(10);
		Assert.Equal(2, Button.ButtonIndex);
		Input.axes["Vertical"] = 1;
		frames(10);
		Assert.Equal(0, Button.ButtonIndex);
		Input.axes.Clear();
		frames(5);
	}

	[Fact]
	public void Mouse_over_highlights_and_takes_the_focus_and_exit_unhighlights()
	{
		Button grouped = button(2), single = button(5);
		single.m_ButtonIsPartOfGroup = false;
		// Hovering a grouped button makes its position the focus index; hovering a button outside
		// the group sets the index to -1.
		grouped.gameObject.SendMessage("OnMouseOver");
		Assert.Equal(2, Button.ButtonIndex);
		assert_highlighted(grouped, true);
		assert_playing(grouped, hover_sfx);
		grouped.gameObject.SendMessage("OnMouseExit");
		assert_highlighted(grouped, false);
		single.gameObject.SendMessage("OnMouseOver");
		Assert.Equal(-1, Button.ButtonIndex);
	}

	[Fact]
	public void Click_or_trigger_key_runs_the_actions_unless_disabled()
	{
		Button b = button(0, (action_set_joystick_mode_toregistry, "gamepad"));
		b.m_TriggerKey = "Submit";
		click(b);
		Assert.Equal("gamepad", PlayerPrefs.GetString("JoystickMode"));
		assert_playing(b, click_sfx);
		PlayerPrefs.SetString("JoystickMode", "");
		Input.down.Add("Submit");
		Engine.Frame();
		Assert.Equal("gamepad", PlayerPrefs.GetString("JoystickMode"));
		PlayerPrefs.SetString("JoystickMode", "");
		// A disabled button ignores clicks and hides its sprite.
		b.Disable();
		click(b);
		Assert.Equal("", PlayerPrefs.GetString("JoystickMode"));
		Assert.False(b.GetComponent<SpriteRenderer>().enabled);
		b.Enable();
		click(b);
		Assert.Equal("gamepad", PlayerPrefs.GetString("JoystickMode"));
		PlayerPrefs.SetString("JoystickMode", "");
		// Outside the group, the trigger key does nothing and the button stays unhighlighted.
		b.m_ButtonIsPartOfGroup = false;
		Input.down.Add("Submit");
		Engine.Frame();
		Assert.Equal("", PlayerPrefs.GetString("JoystickMode"));
		assert_highlighted(b, false);
	}

	/// <summary>
	/// Registers a button prefab and a form with three initializers: a next-page button on page 0,
	/// and a close button and a next-page button on page 1, each at a height equal to its page.
	/// Their ids are empty, yet the form test expects each rendered action id to be the form's own
	/// ID.
	/// </summary>
	static Form form()
	{
		GameObject prefab = new GameObject("Prefab");
		prefab.AddComponent<Button>();
		Resources.Register("Buttons/Test", prefab);
		Form f = new GameObject("Form").AddComponent<Form>();
		f.m_FormID = "menu";
		f.m_FormText = new GameObject("Text").AddComponent<Text>();
		foreach ((int page, ButtonAction.action action) in new[] { (0, action_set_form_next_page), (1, action_close_form), (1, action_set_form_next_page) })
		{
			f.m_Buttons.Add(new ButtonInitializer("Buttons/Test", new Vector3(0, page, 0), new Vector3(2, 1, 1), new[] { action }, "", page));
		}
		return f;
	}

	static Button child(int index) => Form.Children[index].GetComponent<Button>();

	[Fact]
	public void Form_makes_its_buttons_from_the_prefab_and_shows_page_zero()
	{
		Form f = form();
		Engine.Frame();
		Assert.Equal(3, Form.Children.Count);
		Assert.Same(f, Form.GetFormFromID("menu"));
		Transform made = Form.Children[0].transform;
		Assert.Same(f.transform, made.parent);
		Assert.Equal((new Vector3(0, 0, 0), new Vector3(2, 1, 1)), (made.localPosition, made.localScale));
		Assert.Equal("menu", child(0).action_list.Single(a => a.current_action == action_set_form_next_page).action_id);
		Assert.Equal(new[] { 0, 1, 1 }, Form.Children.Select(c => c.GetComponent<Button>().m_PageOnForm));
		// Only page 0 is shown: its button is enabled with its sprite visible, and the two buttons
		// on page 1 are not.
		Assert.Equal(new[] { true, false, false }, Form.Children.Select(c => c.GetComponent<Button>().enabled && c.GetComponent<SpriteRenderer>().enabled));
	}

	[Fact]
	public void Clicks_turn_the_page_close_open_and_set_the_text_of_a_form()
	{
		Form f = form();
		Button opener = button(3, (action_open_form, "menu"), (action_set_form_text, "Welcome"));
		Engine.Frame();
		// Next page on page 0 turns to 1; next page on page 1 wraps back to 0, since the highest
		// page is 1.
		click(child(0));
		Assert.Equal((1, false, true), (f.m_Page, child(0).enabled, child(2).enabled));
		click(child(2));
		Assert.Equal((0, true, false), (f.m_Page, child(0).enabled, child(2).enabled));
		click(child(0));
		// Closing deactivates the form, and its buttons with it through the hierarchy.
		click(child(1));
		Assert.False(f.gameObject.activeInHierarchy || Form.Children[1].activeInHierarchy);
		// The opener runs open before set text, so the text lands on the form that open has just
		// put in focus.
		click(opener);
		Assert.True(f.gameObject.activeInHierarchy);
		Assert.Equal("Welcome", f.m_FormText.text);
	}

	[Fact]
	public void Actions_outside_forms_save_open_fade_and_load()
	{
		AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
		// 441000 samples at 44100 Hz make a ten-second song, so only the fade, not the end of the
		// clip, can stop it.
		music.clip = AudioClip.Create("song", 441000, 1, 44100, false);
		music.Play();
		Button b = button(0, (action_set_joystick_mode_toregistry, "keyboard"), (action_open_url, "https://example.org/game"), (action_fade_out_music, "Music"), (action_void, ""));
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		click(b);
		Console.SetOut(console);
		Assert.Equal("keyboard", PlayerPrefs.GetString("JoystickMode"));
		Assert.Contains("https://example.org/game", printed.ToString());
		// At 0.1 per frame the volume is about 0.5 after five frames; six more frames take it to
		// zero and stop the music.
		frames(5);
		Assert.True(music.isPlaying && music.volume < 0.6f);
		frames(6);
		Assert.False(music.isPlaying);
		click(button(0, (action_scene_manager_fadeout, "Level 2")));
		// The scene fade lowers the listener volume and loads Level 2 only once it reaches zero;
		// the load drops every object, so Music is gone.
		frames(5);
		Assert.Equal("Test", SceneManager.GetActiveScene().name);
		Assert.True(AudioListener.volume < 0.6f);
		frames(6);
		Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
		Assert.Null(GameObject.Find("Music"));
		click(button(0, (action_load_scene, "Level 3")));
		Assert.Equal("Level 3", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// A car with mass 1000, speed 5, acceleration 50, top speed 20, health 100 and a cockpit
	/// offset of (0.5, 1, -1), clickable through an InteractiveObject.
	/// </summary>
	static Vehicle vehicle(string name)
	{
		GameObject body = new GameObject(name);
		body.AddComponent<Rigidbody>().mass = 1000;
		body.AddComponent<BoxCollider>();
		Vehicle v = body.AddComponent<Vehicle>();
		(v.speed, v.acceleration, v.max_speed, v.handling, v.health) = (5, 50, 20, 1, 100);
		(v.cockpit_x, v.cockpit_y, v.cockpit_z) = (0.5f, 1, -1);
		body.AddComponent<InteractiveObject>();
		return v;
	}

	/// <summary>
	/// Builds the CharacterController rig with a camera head named CardboardMain, registers the
	/// sound clips under SFX/, and returns the head.
	/// </summary>
	static GameObject player()
	{
		GameObject controller = new GameObject("CharacterController");
		GameObject head = new GameObject("CardboardMain");
		head.transform.parent = controller.transform;
		head.AddComponent<Camera>();
		foreach (string sfx in new[] { "CarSFX/ambient_engine", "car_gas_up_lower" }.Concat(Enumerable.Range(1, 7).Select(i => "crash" + i)))
		{
			Resources.Register("SFX/" + sfx, AudioClip.Create(sfx, 44100, 1, 44100, false));
		}
		return head;
	}

	static bool plays(Vehicle v, string clip) => v.gameObject.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name.StartsWith(clip));

	[Fact]
	public void Vehicle_is_entered_driven_to_max_speed_and_left()
	{
		GameObject head = player();
		Vehicle car = vehicle("Car");
		car.transform.localPosition = new Vector3(10, 0, 5);
		Rigidbody body = car.GetComponent<Rigidbody>();
		Engine.Frame();
		// Entering parents the head to the car at the cockpit offset and flips the click action to
		// exit.
		click(car);
		Assert.Equal((car.transform, new Vector3(0.5f, 1, -1)), (head.transform.parent, head.transform.localPosition));
		Assert.Equal(InteractiveObject.action.action_vehicle_exit, car.GetComponent<InteractiveObject>().interactive_action);
		Assert.True(plays(car, "CarSFX/ambient_engine"));
		// Forty frames of Fire1 bring the speed to the top speed of 20 and level the 30-degree
		// roll to 0, with the gas-up sound not playing.
		Input.held.Add("Fire1");
		car.transform.localEulerAngles = new Vector3(0, 90, 30);
		frames(40);
		Assert.Equal(20, car.current_speed);
		Assert.Equal(new Vector3(0, 90, 0), car.transform.localEulerAngles);
		Assert.True(body.velocity.x < -10);
		Assert.False(plays(car, "car_gas_up"));
		Input.held.Clear();
		// Steering while pulling back plays the gas-up sound; a frame later the speed is 5, the
		// body spins about y and the x velocity has risen.
		Input.axes["Horizontal"] = 1;
		Input.axes["Vertical"] = -1;
		Engine.Frame();
		Assert.True(plays(car, "car_gas_up"));
		Vector3 before = body.velocity;
		Engine.Frame();
		Assert.Equal(5, car.current_speed);
		Assert.True(body.angularVelocity.y > 0 && body.velocity.x > before.x);
		Input.axes.Clear();
		// Fire2 leaves the car and puts the rig back as the head's parent at (11.2, 1.2, 5).
		Input.down.Add("Fire2");
		Engine.Frame();
		Assert.False(car.activated);
		Assert.Equal((head.transform.parent.gameObject.name, new Vector3(11.2f, 1.2f, 5)), ("CharacterController", head.transform.parent.localPosition));
		Assert.Equal(InteractiveObject.action.action_vehicle_drive, car.GetComponent<InteractiveObject>().interactive_action);
		// With zoom off, entering puts the head at (0.5, 2, 5) instead of the cockpit offset; the
		// next click leaves the car and zeroes the head's position.
		Vehicle.view_mode_zoom = false;
		click(car);
		Vehicle.view_mode_zoom = true;
		Assert.Equal(new Vector3(0.5f, 2, 5), head.transform.localPosition);
		click(car);
		Assert.False(car.activated);
		Assert.Equal(Vector3.zero, head.transform.localPosition);
	}

	[Fact]
	public void Crashes_damage_above_the_speeds_that_count()
	{
		player();
		Vehicle car = vehicle("Car"), truck = vehicle("Truck");
		truck.transform.localPosition = new Vector3(3, 0, 0);
		Collider wall = new GameObject("Wall").AddComponent<BoxCollider>();
		Rigidbody body = car.GetComponent<Rigidbody>();
		Engine.Frame();
		// Sets the car's velocity by hand and sends one collision, since Engine.Frame detects no
		// contacts.
		void crash(float speed, Collider other)
		{
			body.velocity = new Vector3(0, 0, speed);
			car.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = other });
		}
		// Hits at 9 into the truck and 0.5 into the wall leave both at 100 health; a hit at 15
		// takes 15 from each.
		crash(9, truck.GetComponent<BoxCollider>());
		crash(0.5f, wall);
		Assert.Equal((100, 100), (car.health, truck.health));
		crash(15, truck.GetComponent<BoxCollider>());
		Assert.Equal((85, 85), (car.health, truck.health));
		// The next frame pushes the car along negative x, away from the truck, and no crash sound
		// is playing yet.
		Engine.Frame();
		Assert.True(body.velocity.x < 0);
		Assert.False(plays(car, "crash"));
		// Once the car is being driven, a hit at 4 into the wall costs it 4 health and plays a
		// crash sound.
		click(car);
		crash(4, wall);
		Assert.Equal((81, 85), (car.health, truck.health));
		Assert.True(plays(car, "crash"));
	}
}
