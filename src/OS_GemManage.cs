/*
 * Shows and animates the player's gem balance in the UI. The balance itself is stored in OS_User.
 * onGemChange writes the new total there first and then updates the label, either at once or, when
 * given a start position, with a fly-in of six gem icons followed by a counting animation.
 * Instance loads the prefab from Resources on first use, parents it under MainCanvas and calls
 * init.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OS_GemManage : MonoBehaviour
{
	/// <summary>
	/// Owns six EffectItem icons. Each flies from the start point out to its own spot on a circle,
	/// then on to the gem icon.
	/// </summary>
	private class GemEffect
	{
		private class EffectItem : MonoBehaviour
		{
			private enum MoveState
			{
				Idle = 1,
				FirstMove,
				SecondMove
			}

			private MoveState _moveState;

			private RectTransform _rectTm;

			private float radius = 100f;

			private Vector2 targetPos;

			private float distance;

			private Vector2 inCirclePos;

			private Vector2 initPos;

			private Vector2 terminationPoint;

			private float moveSpeed;

			private Action onMoveEndCallBack;

			private float secondMoveSpeed;

			private float timer;

			private RectTransform rectTm
			{
				get
				{
					if (_rectTm == null)
					{
						_rectTm = base.transform as RectTransform;
					}
					return _rectTm;
				}
			}

			/// <summary>
			/// Entering Idle fires the end callback. FirstMove heads for the current position plus
			/// this item's circle offset. SecondMove jumps to a spot near that point, jittered by
			/// -40 to 39 per axis, and then flies to terminationPoint.
			/// </summary>
			private MoveState moveState
			{
				get
				{
					return _moveState;
				}
				set
				{
					switch (value)
					{
					case MoveState.Idle:
						if (onMoveEndCallBack != null)
						{
							onMoveEndCallBack();
						}
						break;
					case MoveState.FirstMove:
						initPos = rectTm.anchoredPosition + inCirclePos;
						setMoveData(rectTm.anchoredPosition, initPos, 2f);
						rectTm.localScale = Vector3.one;
						break;
					case MoveState.SecondMove:
						targetPos = initPos + new Vector2(UnityEngine.Random.Range(-40, 40), UnityEngine.Random.Range(-40, 40));
						setMoveData(targetPos, terminationPoint, secondMoveSpeed);
						break;
					}
					_moveState = value;
				}
			}

			public void init(int index, UnityEngine.Vector2 endPos, Action onMoveEndCallBack)
			{
				// Example: index 0 sits at -30°, index 1 at 30°, and so on up to index 5 at 270°,
				// giving six points 60° apart on a 100-unit circle. secondMoveSpeed runs from 2.0
				// to 2.5.
				int angle = index * 60 - 30;
				secondMoveSpeed = index * 0.1f + 2f;
				inCirclePos.x = radius * Mathf.Cos(angle * (float)Math.PI / 180f);
				inCirclePos.y = radius * Mathf.Sin(angle * (float)Math.PI / 180f);
				terminationPoint = endPos;
				this.onMoveEndCallBack = onMoveEndCallBack;
			}

			public void doMove(UnityEngine.Vector2 startPoint)
			{
				// The move is capped at 1.5 real seconds, after which Update forces Idle.
				timer = Time.realtimeSinceStartup + 1.5f;
				rectTm.anchoredPosition = startPoint;
				moveState = MoveState.FirstMove;
			}

			private void setMoveData(UnityEngine.Vector2 startPos, UnityEngine.Vector2 endPos, float playSpeed)
			{
				rectTm.anchoredPosition = startPos;
				targetPos = endPos;
				distance = Vector2.Distance(startPos, endPos);
				// Speed is distance × playSpeed, so a leg lasts about 1/playSpeed seconds whatever
				// its length. Example: 0.5 s at speed 2.
				moveSpeed = distance * playSpeed;
			}

			private void Update()
			{
				if (!moveState.Equals(MoveState.Idle))
				{
					// Exact equality is reached because MoveTowards lands exactly on the target
					// once it is within one step.
					if (rectTm.anchoredPosition.Equals(targetPos))
					{
						if (moveState.Equals(MoveState.FirstMove))
						{
							moveState = MoveState.SecondMove;
						}
						else
						{
							moveState = MoveState.Idle;
						}
					}
					else
					{
						rectTm.anchoredPosition = Vector2.MoveTowards(rectTm.anchoredPosition, targetPos, moveSpeed * Time.deltaTime);
						if (moveState.Equals(MoveState.SecondMove))
						{
							// Shrinks with the fraction of the leg still remaining, but never
							// below 0.8.
							float scale = Vector2.Distance(rectTm.anchoredPosition, targetPos) / distance;
							scale = Mathf.Max(0.8f, scale);
							rectTm.localScale = Vector3.one * scale;
						}
					}
					if (timer < Time.realtimeSinceStartup)
					{
						moveState = MoveState.Idle;
					}
				}
			}
		}

		private GameObject effectObj;

		private RectTransform gemParent;

		private int moveCallBackCount;

		private Action onMoveCallBack;

		private EffectItem[] gemAry;

		public GemEffect(GameObject effectObj, Vector2 targetPos)
		{
			this.effectObj = effectObj;
			// The template is the first child of the effect's first child. Item 0 is the template
			// itself and items 1 to 5 are clones.
			gemParent = effectObj.transform.GetChild(0).GetComponent<RectTransform>();
			GameObject itemTemplate = gemParent.GetChild(0).gameObject;
			itemTemplate.AddComponent<EffectItem>();
			gemAry = new EffectItem[6];
			for (int i = 0; i < gemAry.Length; i++)
			{
				GameObject itemObj = null;
				EffectItem effectItem = null;
				if (i == 0)
				{
					itemObj = itemTemplate;
				}
				else
				{
					itemObj = UnityEngine.Object.Instantiate(itemTemplate);
					itemObj.transform.SetParent(gemParent, false);
				}
				effectItem = itemObj.GetComponent<EffectItem>();
				effectItem.init(i, targetPos, onMoveEndCallBack);
				gemAry[i] = effectItem;
			}
		}

		public void show(Vector2 startPos, Action onMoveCallBack)
		{
			moveCallBackCount = gemAry.Length;
			this.onMoveCallBack = onMoveCallBack;
			for (int i = 0; i < gemAry.Length; i++)
			{
				gemAry[i].doMove(startPos);
			}
			effectObj.SetActive(true);
		}

		/// <summary>
		/// The caller's callback runs when the first item finishes and is then cleared. The effect
		/// is hidden only after all six have finished.
		/// </summary>
		private void onMoveEndCallBack()
		{
			moveCallBackCount--;
			if (onMoveCallBack != null)
			{
				onMoveCallBack();
				onMoveCallBack = null;
			}
			if (moveCallBackCount == 0)
			{
				effectObj.SetActive(false);
			}
		}
	}

	private static OS_GemManage _instance = null;

	public static OS_GemManage Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject gameObject = Resources.Load<GameObject>("Gold/OS_GemManage");
				gameObject = UnityEngine.Object.Instantiate(gameObject);
				Transform transform = GameObject.Find("MainCanvas").transform;
				gameObject.transform.SetParent(transform, false);
				_instance = gameObject.GetComponent<OS_GemManage>();
				_instance.init();
			}
			return _instance;
		}
	}

	private GemEffect _gemEffect;

	private GemEffect gemEffect
	{
		get
		{
			if (_gemEffect == null)
			{
				GameObject effectObj = transform.Find("Effect").gameObject;
				Vector2 targetPos = new Vector2(gem.transform.localPosition.x, gem.transform.localPosition.y);
				_gemEffect = new GemEffect(effectObj, targetPos);
			}
			return _gemEffect;
		}
	}

	private GameObject gem;

	private Text gemText;

	public int PlayerGem
	{
		get
		{
			return OS_User.Manage._gem;
		}
	}

	/// <summary>
	/// Looks up the gem objects only once, but refreshes the label on every call. In full-screen
	/// layout the icon is moved to y = -55.
	/// </summary>
	public void init()
	{
		if (gem == null)
		{
			gem = transform.Find("Gem").gameObject;
			if (BaseManage<FullScreenAdaptation>.Manage.isFullScreen)
			{
				RectTransform component = gem.GetComponent<RectTransform>();
				Vector2 anchoredPosition = component.anchoredPosition;
				anchoredPosition.y = -55f;
				component.anchoredPosition = anchoredPosition;
			}
			gemText = transform.Find("Gem/Text").GetComponent<Text>();
		}
		gemText.text = PlayerGem + string.Empty;
	}

	private event Action onPlayEndEvent;

	public void addPlayEndEvent(Action playEndCallBack)
	{
		onPlayEndEvent = (Action)Delegate.Combine(onPlayEndEvent, playEndCallBack);
	}

	/// <summary>
	/// Applies the change with no lower bound; OS_GameManage.setGem checks for a negative result
	/// first.
	/// </summary>
	public void onGemChange(int changeValue)
	{
		int gemNum = PlayerGem + changeValue;
		OS_User.Manage.changeGem(gemNum);
		gemText.text = gemNum + string.Empty;
	}

	public void onGemChange(int changeValue, Vector2 startPos)
	{
		int startNum = PlayerGem;
		int targetNum = startNum + changeValue;
		OS_User.Manage.changeGem(targetNum);
		// Cancels any counting animation still running; the fly-in effect is not a coroutine and
		// keeps going.
		StopAllCoroutines();
		if (changeValue > 0)
		{
			SoundManager.Manage.playEffectById((int)SoundClip.GemDisperse);
			playGetGemEffect(startPos, delegate
			{
				StartCoroutine(doGradualChange(startNum, changeValue, targetNum));
			});
		}
		else
		{
			StartCoroutine(doGradualChange(startNum, changeValue, targetNum));
		}
	}

	/// <summary>
	/// Counts at changeValue units per second, so the full change takes about one second. Example:
	/// +30 from 100 adds 30 × deltaTime each frame until it reaches 130. changeValue must be
	/// non-zero, since it is divided by its own absolute value.
	/// </summary>
	private IEnumerator doGradualChange(float startNum, int changeValue, int targetNum)
	{
		SoundManager.Manage.playEffectById((int)SoundClip.GemAdd);
		int ascending = changeValue / Mathf.Abs(changeValue);
		while (true)
		{
			startNum += Time.deltaTime * changeValue;
			yield return new WaitForEndOfFrame();
			gemText.text = (int)startNum + string.Empty;
			if (ascending > 0)
			{
				if (startNum >= targetNum)
				{
					break;
				}
			}
			else if (startNum <= targetNum)
			{
				break;
			}
		}
		gemText.text = targetNum + string.Empty;
		// Callbacks added with addPlayEndEvent fire once, after the label shows the final total,
		// and are then cleared.
		if (this.onPlayEndEvent != null)
		{
			this.onPlayEndEvent();
			this.onPlayEndEvent = null;
		}
	}

	private void playGetGemEffect(Vector2 startPos, Action actionCallBack)
	{
		gemEffect.show(startPos, actionCallBack);
	}

	public void setGemActive(bool isShow)
	{
		gem.SetActive(isShow);
	}
}
