/*
 * JsonUtility cannot read or write a bare top-level array, so these helpers wrap the array as the
 * "array" field of an object; arrayToJson returns that wrapped form.
 */
using UnityEngine;

public class JsonHelper {
	[System.Serializable]
	private class Wrapper<T> {
		public T[] array;
	}

	public static T[] getJsonArray<T> (string json) {
		string newJson = "{ \"array\": " + json + "}";
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>> (newJson);
		return wrapper.array;
	}

	public static string arrayToJson<T>(T[] array) {
		Wrapper<T> wrapper = new Wrapper<T> ();
		wrapper.array = array;
		return JsonUtility.ToJson (wrapper);
	}
}
