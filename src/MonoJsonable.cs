using UnityEngine;
using System.Reflection;
using Newtonsoft.Json.Linq;

/// <summary>
/// A singleton whose own public fields go to and come from JSON; LoadFromJson throws on bad JSON
/// and calls the subclass's LoadJsonComplete when done.
/// </summary>
public class MonoJsonable<T> : MonoSingleton<T> where T : MonoBehaviour
{
	const BindingFlags OwnFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;

	public string ToJson()
	{
		JObject json = new JObject();
		foreach(FieldInfo field in typeof(T).GetFields(OwnFields))
		{
			object value = field.GetValue(this);
			json[field.Name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
		}
		return json.ToString(Newtonsoft.Json.Formatting.None);
	}

	public void LoadFromJson(string text)
	{
		JObject json = JObject.Parse(text);
		foreach(FieldInfo field in typeof(T).GetFields(OwnFields))
		{
			JToken token;
			if(json.TryGetValue(field.Name, out token))
			{
				field.SetValue(this, token.ToObject(field.FieldType));
			}
		}
		MethodInfo complete = typeof(T).GetMethod("LoadJsonComplete", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if(complete != null)
		{
			complete.Invoke(this, null);
		}
	}
}
