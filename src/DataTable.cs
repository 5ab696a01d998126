/*
 * One loaded data table: its rows by id.
 */
using System.Collections.Generic;

public class DataTable<T> where T : Data
{
	public Dictionary<int, T> table = new Dictionary<int, T>();

	public DataTable(T[] dataArray)
	{
		for (int i = 0; i < dataArray.Length; i++)
		{
			table.Add(dataArray[i].id, dataArray[i]);
		}
	}

	public T getData(int id)
	{
		T data;
		table.TryGetValue(id, out data);
		return data;
	}
}
