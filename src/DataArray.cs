/*
 * Serializable wrapper of a record array; each record has an id and a name.
 */
using System;

[Serializable]
public class DataArray<T> where T :Data {

    public T[] dataArray;

}

[Serializable]
public class Data {
    public int id;
    public string name = string.Empty;
}
