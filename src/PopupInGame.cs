/*
 * A single toast reached through static methods. AddMessage shows a message for 3 s and then plays
 * the hide animation. Messages that arrive while the toast is active are queued, and each is shown
 * after the previous hide time plus 0.1 s. Once the queue is empty, the object deactivates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PopupInGame : MonoBehaviour
{
	private static PopupInGame inst = null;

	private ShowAndHideAnim anim;

	private bool setup = false;
	private Queue<string> messages = new Queue<string>();

	public TextMesh textMessage;

	public void SetUp()
	{
		inst = this;
		setup = true;
		anim = GetComponent<ShowAndHideAnim>();
		anim.HideImd();

		gameObject.SetActive(false);
	}

	void Awake()
	{
		// SetUp may already have been called directly, and the flag keeps Awake from repeating it.
		if (setup)
		{
			return;
		}

		SetUp();
	}

	void OnDestroy()
	{
		inst = null;
	}

	public static void AddMessage(string message, Font font = null)
	{
		if (inst == null)
		{
			return;
		}

		// An active object means a message is on screen, so new ones wait in the queue.
		if (inst.gameObject.activeSelf)
		{
			inst.messages.Enqueue(message);
		}
		else
		{
			inst.gameObject.SetActive(true);
			inst.StartCoroutine(inst.Show(message, font));
		}
	}

	public static void HideImmediately()
	{
		if (inst == null)
		{
			return;
		}

		inst.anim.HideImd();
	}

	IEnumerator Show(string message, Font font)
	{
		textMessage.text = message;

		if (font != null)
		{
			textMessage.font = font;
			renderer.material = font.material;
		}

		anim.Show();

		yield return new WaitForSeconds(3f);

		StartCoroutine(Hide());
	}

	IEnumerator Hide()
	{
		anim.Hide();

		yield return new WaitForSeconds(anim.hideTime + 0.1f);

		if (messages.Count > 0)
		{
			// Queued messages are shown with a null font, so they keep whatever font was last set.
			StartCoroutine(Show(messages.Dequeue(), null));
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
