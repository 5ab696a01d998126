/*
 * Loads the game's data tables. initForeverTable reads each table from the resource
 * "Data/<row class name>" as JSON in the DataArray wrapper; getTable gives the loaded table of a row
 * class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataManage : BaseManage<DataManage>
{
	private Dictionary<Type, object> tableDic = new Dictionary<Type, object>();

	public void initForeverTable()
	{
		loadTable<ArenaLayoutData>();
		loadTable<CheckPointData>();
		loadTable<ParameterData>();
		loadTable<ItemData>();
		loadTable<ShopData>();
		loadTable<ShopSortData>();
		loadTable<LoginPackData>();
		loadTable<PackageData>();
		loadTable<TaskData>();
		loadTable<LevelDropData>();
		loadTable<PRO_ArtifactDATA>();
	}

	private void loadTable<T>() where T : Data
	{
		TextAsset textAsset = Resources.Load<TextAsset>("Data/" + typeof(T).Name);
		DataArray<T> dataArray = JsonUtility.FromJson<DataArray<T>>(textAsset.text);
		tableDic[typeof(T)] = new DataTable<T>(dataArray.dataArray);
	}

	public DataTable<T> getTable<T>() where T : Data
	{
		return (DataTable<T>)tableDic[typeof(T)];
	}
}
