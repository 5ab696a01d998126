/*
 * Plain singleton, not a component, that manages UI windows. It keeps a back-stack of actions for
 * returning to earlier layers. It caches each window by WindowID, instantiating it once from
 * Resources "GameWindow/<id>" under the MainCanvas/Window transform. It also works out whether the
 * shop has an unowned item the player can afford.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowManage
{
	/// <summary>
	/// Last in, first out: the most recently pushed action runs on the next return.
	/// </summary>
	private Stack<Action> previousLayerStack;

    public void addPreviousLayer(Action actionCallBack)
	{
        previousLayerStack.Push(actionCallBack);
	}
	
	public void onReturnToThePreviousLayer()
	{
        if (previousLayerStack.Count > 0)
		{
            // Popped before it runs, so an action that pushes a new layer is not popped again.
            Action actionCallBack = previousLayerStack.Pop();
            actionCallBack();
		}
	}
	
	public void clearPreviousLayer()
	{
        previousLayerStack.Clear();
	}

	private Dictionary<WindowID, GameWindow> windowDic;
	
	private Transform _wparent;
	private Transform wParent
	{
		get{
			// Found by path once and then cached; the object must exist in the scene when this is
			// first read.
			if(_wparent == null)
			{
				_wparent = GameObject.Find("MainCanvas/Window").transform;
			}
			return _wparent;
		}
	}
	
	private static WindowManage _manage;
	public static WindowManage Manage
	{
		get
		{
			if(_manage == null)
			{
				_manage = new WindowManage();
			}
			return _manage;
		}
	}
	
	private WindowManage()
	{
		windowDic = new Dictionary<WindowID, GameWindow>();
        previousLayerStack = new Stack<Action>();
	}

	public void createWindow<T>(WindowID gwid, Action<T> callBack) where T : GameWindow
	{
		if(windowDic.ContainsKey(gwid))
		{
			// A cached window is handed straight to the callback without calling init again.
			callBack(windowDic[gwid] as T);
		}
		else 
		{
			windowDic.Add(gwid, null);
			string path = "GameWindow/" + gwid;
			GameObject gameWindow = Resources.Load<GameObject>(path);
			
			gameWindow = GameObject.Instantiate(gameWindow);
			// New instances start inactive, and init runs before the window is parented or passed
			// to the callback.
			gameWindow.SetActive(false);
            GameWindow gw = gameWindow.GetComponent<T>();
            gw.init();

			windowDic[gwid] = gw;
			
			// false keeps the prefab's local layout instead of its world position.
			windowDic[gwid].transform.SetParent(wParent, false);
			callBack(windowDic[gwid] as T);
		}

        // In either case, the window is moved to the end of its siblings so it draws above the
        // other windows.
        windowDic[gwid].transform.SetSiblingIndex(wParent.childCount);
	}

	public void resetWindow()
	{
		// Hides cached windows but does not destroy them, and clears the back-stack.
		foreach(GameWindow window in windowDic.Values)
		{
			window.gameObject.SetActive(false);
		}

		clearPreviousLayer();
	}

	private int[][] _ShopSortAry;
	private int[][] ShopSortAry
	{
		get{
			// Built once. For each ShopSortData row with id 1 to Count, it stores that row's price
			// and the resource of every ShopData id in its list. A row with propid "3:7" becomes
			// [resource of 3, resource of 7]. The rows must be numbered 1 to Count with no gaps.
			if(_ShopSortAry == null)
			{
				_ShopSortAry = new int[DataManage.Manage.getTable<ShopSortData>().table.Count][];
				// sortPrice is filled only here, so it is valid only after ShopSortAry has been
				// read.
				sortPrice = new int[_ShopSortAry.Length];

				for (int i = 1; i <= DataManage.Manage.getTable<ShopSortData>().table.Count; i++) 
				{
					sortPrice[i - 1] = DataManage.Manage.getTable<ShopSortData>().getData(i).randomprice;

					int[] infos = DataManage.Manage.getTable<ShopSortData>().getData(i).ItemAry;
					int[] allinfos = new int[infos.Length];
					for(int j = 1; j <= infos.Length; j++)
					{
						allinfos[j - 1] = DataManage.Manage.getTable<ShopData>().getData(infos[j - 1]).resource;
					}
					
					_ShopSortAry[i - 1] = allinfos;
				}
			}
			return _ShopSortAry;
		}
	}

	private int[] sortPrice;
	public bool isShowPlaint
	{
		// Returns at the first listed resource the user does not own, true if gems cover that
		// group's price. For example, if group 1 has an unowned skin, costs 500 and the player has
		// 600 gems, the result is true. When every resource is owned, the result is false.
		get
		{
			for(int i = 0; i < ShopSortAry.Length; i ++)
			{
				for(int j = 0; j < ShopSortAry[i].Length; j ++)
				{
					bool isExists = false;
					int skinID = ShopSortAry[i][j];
					for(int k = 0;k < OS_User.Manage.UserSkinArray.Length;k++)
					{
						if(OS_User.Manage.UserSkinArray[k].
						   Equals(skinID))
						{
							isExists = true;
							break;
						}
					}
					
					if(!isExists)
					{
						return OS_GemManage.Instance.PlayerGem >= sortPrice[i];
					}
				}
			}

			return false;
		}
	}
}
