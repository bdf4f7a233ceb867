/*
 * Runs a scripted demo on the engine stub and prints the state after each step. A two-page main
 * menu form is built from a registered button prefab, next to a lone Greet button. The Vertical
 * axis scrolls the focus, and then Greet, next page and close are clicked. A player rig and two
 * vehicles are added next. The car is entered, driven with Fire1, left with Fire2 and crashed into
 * the truck.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

// 4410 samples at 44100 Hz make a silent clip 0.1 seconds long.
AudioClip blank(string name) => AudioClip.Create(name, 4410, 1, 44100, false);

GameObject prefab = new GameObject("Menu Button");
Button template = prefab.AddComponent<Button>();
template.m_ButtonText = "Menu";
template.m_ButtonTextSize = 40;
template.m_TextColour = new Color(1, 1, 1);
template.m_HoverSFX = blank("hover");
template.m_ClickSFX = blank("click");
// Register takes the template out of the scene, so frames never start it and only the buttons the
// form makes from it take part.
Resources.Register("Buttons/MenuButton", prefab);

Form form = new GameObject("Main Menu").AddComponent<Form>();
form.m_FormID = "main_menu";
GameObject title = new GameObject("Title");
title.transform.parent = form.transform;
form.m_FormText = title.AddComponent<Text>();
// The page 0 button turns main_menu to its next page; the one below sits on page 1 and closes the
// form, so only one of them shows at a time.
form.m_Buttons.Add(new ButtonInitializer("Buttons/MenuButton", new Vector3(0, 1, 0), new Vector3(2, 1, 1), new[] { ButtonAction.action.action_set_form_next_page }, "main_menu", 0));
form.m_Buttons.Add(new ButtonInitializer("Buttons/MenuButton", new Vector3(0, -1, 0), new Vector3(2, 1, 1), new[] { ButtonAction.action.action_close_form }, "main_menu", 1));

Button greet = new GameObject("Greet Button").AddComponent<Button>();
greet.m_ButtonText = "Greet";
greet.m_PositionInIndex = 1;
// This sets the text of whichever form is in focus, here main_menu, because the form's Start sets
// the focus to its ID.
greet.action_list.Add(new ButtonAction(ButtonAction.action.action_set_form_text) { action_id = "Hello" });

void menu(string step) => Console.WriteLine($"[menu] {step}: focus {Button.ButtonIndex}, page {form.m_Page}, buttons shown {Form.Children.Count(b => b.activeInHierarchy && b.GetComponent<Button>().enabled)} of {Form.Children.Count}, form text '{form.m_FormText.text}', form open {form.gameObject.activeInHierarchy}");

Engine.Frame();
menu("form started");
Input.axes["Vertical"] = -1;
for (int frame = 1; frame <= 45; frame++)
{
	int focus = Button.ButtonIndex;
	Engine.Frame();
	if (Button.ButtonIndex != focus)
	{
		menu($"Vertical down, frame {frame}");
	}
}
Input.axes.Clear();
greet.gameObject.SendMessage("OnMouseDown");
menu("clicked Greet");
Form.Children[0].SendMessage("OnMouseDown");
menu("clicked next page");
Form.Children[1].SendMessage("OnMouseDown");
menu("clicked close");

GameObject player = new GameObject("CharacterController");
GameObject head = new GameObject("CardboardMain");
head.transform.parent = player.transform;
head.AddComponent<Camera>();
foreach (string sfx in new[] { "car_ignition", "CarSFX/ambient_engine", "car_acceleration_altered_evenlower", "car_gas_up_lower" }.Concat(Enumerable.Range(1, 7).Select(i => "crash" + i)))
{
	Resources.Register("SFX/" + sfx, blank(sfx));
}

Vehicle vehicle(string name, Vector3 position)
{
	GameObject body = new GameObject(name);
	body.transform.localPosition = position;
	body.AddComponent<Rigidbody>().mass = 1000;
	body.AddComponent<BoxCollider>();
	Vehicle v = body.AddComponent<Vehicle>();
	v.speed = 5;
	v.acceleration = 50;
	v.max_speed = 20;
	v.handling = 1;
	v.health = 100;
	v.cockpit_y = 0.8f;
	body.AddComponent<InteractiveObject>();
	return v;
}
Vehicle car = vehicle("Car", Vector3.zero);
Vehicle truck = vehicle("Truck", new Vector3(3, 0, 0));

void drive(string step) => Console.WriteLine($"[vehicle] {step}: speed {car.current_speed}, velocity {car.GetComponent<Rigidbody>().velocity}, head at {head.transform.position} under {head.transform.parent.gameObject.name}, health car {car.health} truck {truck.health}");

Engine.Frame();
car.gameObject.SendMessage("OnMouseDown");
drive("clicked the car");
Input.held.Add("Fire1");
for (int frame = 1; frame <= 40; frame++)
{
	Engine.Frame();
	if (frame % 10 == 0)
	{
		drive($"gas, frame {frame}");
	}
}
Input.held.Clear();
// Input.down is cleared at the end of every frame, so Fire2 counts as pressed for this one frame
// only.
Input.down.Add("Fire2");
Engine.Frame();
drive("Fire2");
// Engine.Frame detects no contacts, so each side of the crash is sent OnCollisionEnter by hand
// with the other's collider.
car.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = truck.GetComponent<BoxCollider>() });
truck.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = car.GetComponent<BoxCollider>() });
Engine.Frame();
drive("crashed into the truck");
