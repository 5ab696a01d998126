using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OS_GemManage : MonoBehaviour
{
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

			private float r = 100f;

			private Vector2 targetPos;

			private float distance;

			private Vector2 inCirclePos;

			private Vector2 initPos;

			private Vector2 terminationPoint;

			private float moveTime;

			private Action onMoveEndCallBack;

			private float secondMoveTime;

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
						setMoveData(targetPos, terminationPoint, secondMoveTime);
						break;
					}
					_moveState = value;
				}
			}

			public void init(int index, UnityEngine.Vector2 endPos, Action onMoveEndCallBack)
			{
				int num = index * 60 - 30;
				secondMoveTime = index * 0.1f + 2f;
				inCirclePos.x = r * Mathf.Cos(num * (float)Math.PI / 180f);
				inCirclePos.y = r * Mathf.Sin(num * (float)Math.PI / 180f);
				terminationPoint = endPos;
				this.onMoveEndCallBack = onMoveEndCallBack;
			}

			public void doMove(UnityEngine.Vector2 startPoint)
			{
				timer = Time.realtimeSinceStartup + 1.5f;
				rectTm.anchoredPosition = startPoint;
				moveState = MoveState.FirstMove;
			}

			private void setMoveData(UnityEngine.Vector2 startPos, UnityEngine.Vector2 endPos, float playSpeed)
			{
				rectTm.anchoredPosition = startPos;
				targetPos = endPos;
				distance = Vector2.Distance(startPos, endPos);
				moveTime = distance * playSpeed;
			}

			private void Update()
			{
				if (!moveState.Equals(MoveState.Idle))
				{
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
						rectTm.anchoredPosition = Vector2.MoveTowards(rectTm.anchoredPosition, targetPos, moveTime * Time.deltaTime);
						if (moveState.Equals(MoveState.SecondMove))
						{
							float num = Vector2.Distance(rectTm.anchoredPosition, targetPos) / distance;
							num = Mathf.Max(0.8f, num);
							rectTm.localScale = Vector3.one * num;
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

		private EffectItem[] goldAry;

		public GemEffect(GameObject effectObj, Vector2 targetPos)
		{
			this.effectObj = effectObj;
			gemParent = effectObj.transform.GetChild(0).GetComponent<RectTransform>();
			GameObject gameObject = gemParent.GetChild(0).gameObject;
			gameObject.AddComponent<EffectItem>();
			goldAry = new EffectItem[6];
			for (int i = 0; i < goldAry.Length; i++)
			{
				GameObject gameObject2 = null;
				EffectItem effectItem = null;
				if (i == 0)
				{
					gameObject2 = gameObject;
				}
				else
				{
					gameObject2 = UnityEngine.Object.Instantiate(gameObject);
					gameObject2.transform.SetParent(gemParent, false);
				}
				effectItem = gameObject2.GetComponent<EffectItem>();
				effectItem.init(i, targetPos, onMoveEndCallBack);
				goldAry[i] = effectItem;
			}
		}

		public void show(Vector2 startPos, Action onMoveCallBack)
		{
			moveCallBackCount = goldAry.Length;
			this.onMoveCallBack = onMoveCallBack;
			for (int i = 0; i < goldAry.Length; i++)
			{
				goldAry[i].doMove(startPos);
			}
			effectObj.SetActive(true);
		}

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

	public void onGemChange(int changeValue)
	{
		int gemNum = PlayerGem + changeValue;
		OS_User.Manage.changeGem(gemNum);
		gemText.text = gemNum + string.Empty;
	}

	public void onGemChange(int changeValue, Vector2 startPos)
	{
		int startNum = PlayerGem;
		int num = startNum + changeValue;
		OS_User.Manage.changeGem(num);
		StopAllCoroutines();
		if (changeValue > 0)
		{
			SoundManager.Manage.playEffectById((int)SoundClip.GemDisperse);
			playGetGemEffect(startPos, delegate
			{
				StartCoroutine(doGradualChange(startNum, changeValue, num));
			});
		}
		else
		{
			StartCoroutine(doGradualChange(startNum, changeValue, num));
		}
	}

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
