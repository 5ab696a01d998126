/*
 * The start program: loads the main scene on the engine stand-in, runs the frame loop on the simulated
 * clock and reads the player's and the host's commands from standard input, one a line (see README).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Reads commands until standard input ends or the game has quit, and returns 0 in every case,
	/// even when commands failed.
	/// </summary>
	public static int Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Engine.LoadScene("Scenes/Main.layout");
		string line;
		// HasQuit is tested before the next read, so after a quit command the loop ends without
		// waiting for more input.
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			// Each command is echoed with "> " before it runs, so any output after the echo
			// belongs to that command.
			Console.WriteLine("> " + line);
			// A failing command, such as a bad number or a missing or inactive object, only prints
			// its message, and the loop goes on.
			try
			{
				Command(line);
			}
			catch (Exception ex)
			{
				Console.WriteLine("[Host] " + ex.Message);
			}
		}
		// If input ran out before a quit, a quit is requested and one more frame is run, as the
		// quit command does.
		if (!Engine.HasQuit)
		{
			Engine.RequestQuit();
			Engine.Frame();
		}
		return 0;
	}

	static void Command(string line)
	{
		// The line splits at the first space only: "drag -200 MainCanvas/Skins" gives the verb
		// "drag" and the argument "-200 MainCanvas/Skins". A bare verb gives an empty argument.
		string[] words = line.Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
		case "wait":
			Engine.Run(Number(arg));
			break;
		case "sleep":
			// Also blocks in real time: "sleep 0.5" waits 500 ms on the wall clock, then runs the
			// engine for the same 0.5.
			System.Threading.Thread.Sleep((int)(Number(arg) * 1000));
			Engine.Run(Number(arg));
			break;
		case "show":
			Show();
			break;
		case "click":
			Click(Active(arg));
			break;
		case "drag":
			string[] parts = arg.Split(' ', 2);
			Drag(Number(parts[0]), Active(parts[1].Trim()));
			break;
		case "hit":
			// Sends a trigger enter between the ball's collider and the named object's collider,
			// then runs one frame.
			Engine.TriggerEnter(BallCollider(), Active(arg).GetComponent<Collider>());
			Engine.Frame();
			break;
		case "leave":
			Engine.TriggerExit(BallCollider(), Active(arg).GetComponent<Collider>());
			Engine.Frame();
			break;
		case "focus":
			// Only the exact argument "on" gives focus. Any other argument, including none, takes
			// it away.
			Engine.Focus(arg == "on");
			Engine.Frame();
			break;
		case "quit":
			Application.Quit();
			Engine.Frame();
			break;
		default:
			Console.WriteLine("[Host] unknown command: " + words[0]);
			break;
		}
	}

	static float Number(string s)
	{
		// Uses the invariant culture, so "0.5" reads the same in every locale. Malformed text
		// throws, and Main reports it.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Throws when nothing is at the path or the object is inactive in the hierarchy, so commands
	/// never act on hidden objects.
	/// </summary>
	static GameObject Active(string path)
	{
		GameObject go = Find(path);
		if (go == null)
		{
			throw new Exception("no object at " + path);
		}
		if (!go.activeInHierarchy)
		{
			throw new Exception(path + " is not active");
		}
		return go;
	}

	/// <summary>A scene object by path; "Name[n]" picks the n-th child of that name (0 first), as show prints it.</summary>
	static GameObject Find(string path)
	{
		Transform t = null;
		foreach (string segment in path.Split('/'))
		{
			// "Step[2]" gives the name "Step" and index 2. A segment without brackets gives index
			// 0, the first match.
			Match m = Regex.Match(segment, @"^(.*)\[(\d+)\]$");
			string name = m.Success ? m.Groups[1].Value : segment;
			int n = m.Success ? int.Parse(m.Groups[2].Value) : 0;
			// The first segment searches the scene roots, and later ones search the direct
			// children of the previous match. Inactive objects count toward n, as in Walk. With
			// fewer than n+1 matches, the path gives null.
			t = (t == null ? Engine.Roots.Select(r => r.transform) : Children(t)).Where(c => c.name == name).Skip(n).FirstOrDefault();
			if (t == null)
			{
				return null;
			}
		}
		return t.gameObject;
	}

	static IEnumerable<Transform> Children(Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			yield return t.GetChild(i);
		}
	}

	static Collider BallCollider()
	{
		// Searches every root, including inactive objects. First throws when there is no
		// OS_BallManage.
		return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<OS_BallManage>(true)).First().GetComponent<Collider>();
	}

	static void Click(GameObject go)
	{
		Button button = go.GetComponent<Button>();
		Toggle toggle = go.GetComponent<Toggle>();
		Graphic graphic = go.GetComponent<Graphic>();
		// A button counts only if it is enabled, interactable and its Graphic, if any, takes
		// raycasts. Otherwise an enabled Toggle on the same object is flipped instead.
		if (button != null && button.enabled && button.interactable && (graphic == null || graphic.raycastTarget))
		{
			button.onClick.Invoke();
		}
		else if (toggle != null && toggle.enabled)
		{
			// The toggle is flipped through isOn, not through a click event.
			toggle.isOn = !toggle.isOn;
		}
		else
		{
			throw new Exception(go.name + " has no button to tap");
		}
		Engine.Frame();
	}

	/// <summary>A sideways drag spread over ten frames: begin, drag and end handlers, and the Mouse X axis.</summary>
	static void Drag(float dx, GameObject go)
	{
		// Starts at (540, 960) and moves dx/10 each frame. For dx 200, that is 20 pixels a frame,
		// a Mouse X axis of 2, and a final x of 740.
		const int frames = 10;
		Vector3 pos = new Vector3(540, 960, 0);
		PointerEventData data = new PointerEventData(null) { position = pos, pressPosition = pos };
		Engine.SetMouse(true, true, pos);
		foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>())
		{
			h.OnBeginDrag(data);
		}
		for (int i = 0; i < frames; i++)
		{
			data.delta = new Vector2(dx / frames, 0);
			pos.x += dx / frames;
			data.position = pos;
			Engine.SetAxis("Mouse X", dx / frames * 0.1f);
			Engine.SetMouse(true, i == 0, pos);
			foreach (IDragHandler h in go.GetComponents<IDragHandler>())
			{
				h.OnDrag(data);
			}
			Engine.Frame();
		}
		foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>())
		{
			h.OnEndDrag(data);
		}
		// After the end handlers, the axis is zeroed, the mouse is released and one more frame is
		// run, so a drag takes 11 frames.
		Engine.SetAxis("Mouse X", 0);
		Engine.SetMouse(false, false, pos);
		Engine.Frame();
	}

	/// <summary>Prints the active UI under MainCanvas, the world's active colliders and the ball's height.</summary>
	static void Show()
	{
		// Only roots that are active themselves are printed. Only the root named MainCanvas is
		// printed as UI.
		foreach (GameObject root in Engine.Roots.Where(r => r.activeSelf))
		{
			Walk(root.transform, root.name, root.name == "MainCanvas");
		}
	}

	static void Walk(Transform t, string path, bool ui)
	{
		GameObject go = t.gameObject;
		StringBuilder sb = new StringBuilder();
		if (ui)
		{
			Text text = go.GetComponent<Text>();
			Image image = go.GetComponent<Image>();
			Toggle toggle = go.GetComponent<Toggle>();
			if (text != null && !string.IsNullOrEmpty(text.text))
			{
				sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
			}
			if (image != null && image.fillAmount < 1f)
			{
				sb.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			}
			if (go.GetComponent<Button>() != null)
			{
				sb.Append(" [button]");
			}
			if (toggle != null)
			{
				sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
			}
		}
		else
		{
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && collider.enabled)
			{
				// For a Terrace-tagged collider, the material comes from the first MeshRenderer
				// under its parent, the parent's own renderer included.
				MeshRenderer renderer = go.CompareTag("Terrace") ? t.parent.gameObject.GetComponentsInChildren<MeshRenderer>().FirstOrDefault() : null;
				sb.Append(" collider #").Append(go.tag);
				if (renderer != null && renderer.sharedMaterial != null)
				{
					sb.Append(" material=").Append(renderer.sharedMaterial.name);
				}
				sb.Append(" y=").Append(t.position.y.ToString("0.00", CultureInfo.InvariantCulture));
			}
			if (go.GetComponent<Camera>() != null)
			{
				sb.Append(" background=").Append(go.GetComponent<Camera>().backgroundColor);
			}
			if (go.GetComponent<ParticleSystem>() != null)
			{
				sb.Append(" [particles]");
			}
			// A turn is printed for any object that has a direct child with OS_Building.
			if (Children(t).Any(c => c.GetComponent<OS_Building>() != null))
			{
				sb.Append(" turn=").Append(t.localEulerAngles.y.ToString("0.0", CultureInfo.InvariantCulture));
			}
			if (go.GetComponent<OS_BallManage>() != null)
			{
				sb.Append(" ball y=").Append(t.position.y.ToString("0.00", CultureInfo.InvariantCulture));
				// The skin is the first active child of "balls", or "none" when every child is
				// inactive.
				Transform skin = Children(t.Find("balls")).FirstOrDefault(c => c.gameObject.activeSelf);
				sb.Append(" skin=").Append(skin != null ? skin.name : "none");
			}
		}
		// An object with nothing to report prints no line, but its children are still walked.
		if (sb.Length > 0)
		{
			Console.WriteLine(path + sb);
		}
		List<Transform> children = Children(t).ToList();
		foreach (Transform child in children.Where(c => c.gameObject.activeSelf))
		{
			// The index counts every sibling of the same name, inactive ones included, matching
			// Find. The first sibling gets no suffix, and the third "Step" prints as "Step[2]".
			int n = children.Where(c => c.name == child.name).ToList().IndexOf(child);
			Walk(child, path + "/" + child.name + (n > 0 ? "[" + n + "]" : string.Empty), ui);
		}
	}
}
