// Stand-in for the Unity engine: Object.Instantiate, copying as Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Public and [SerializeField] fields are copied (plain [Serializable] classes, arrays and lists
	// deeply), references into the copied subtree point at the copies; every other field starts as
	// in a new instance. The engine's own components copy all their fields.
	internal static class Cloner
	{
		internal static Object Clone(Object pOriginal)
		{
			Component component = pOriginal as Component;
			GameObject root = component != null ? component.gameObject : (GameObject)pOriginal;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> created = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(root, map, created);
			copy.name = root.name + "(Clone)";
			copy.transform.localPosition = root.transform.position;
			copy.transform.localRotation = root.transform.rotation;
			foreach (KeyValuePair<Component, Component> pair in created)
			{
				CopyFields(pair.Key, pair.Value, map);
			}
			foreach (KeyValuePair<Component, Component> pair in created)
			{
				pair.Value.Refresh();
			}
			return map[pOriginal];
		}

		private static GameObject CopyTree(GameObject pOriginal, Dictionary<Object, Object> pMap, List<KeyValuePair<Component, Component>> pCreated)
		{
			GameObject copy = new GameObject(pOriginal.name) { tag = pOriginal.tag, layer = pOriginal.layer, _active = pOriginal._active };
			pMap[pOriginal] = copy;
			pMap[pOriginal.transform] = copy.transform;
			copy.transform.localPosition = pOriginal.transform.localPosition;
			copy.transform.localRotation = pOriginal.transform.localRotation;
			copy.transform.localScale = pOriginal.transform.localScale;
			foreach (Component c in pOriginal._components)
			{
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(n);
					pMap[c] = n;
					pCreated.Add(new KeyValuePair<Component, Component>(c, n));
				}
			}
			foreach (Transform child in pOriginal.transform._children)
			{
				CopyTree(child.gameObject, pMap, pCreated).transform.SetParent(copy.transform);
			}
			return copy;
		}

		private static void CopyFields(object pFrom, object pTo, Dictionary<Object, Object> pMap)
		{
			for (Type t = pFrom.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				if (t == typeof(MonoBehaviour))
				{
					continue;
				}
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly;
					if ((engine || serialized) && Serializable(f.FieldType))
					{
						f.SetValue(pTo, Copy(f.GetValue(pFrom), pMap));
					}
				}
			}
		}

		private static bool Serializable(Type pType)
		{
			// Arrays of arrays and lists of lists pass here when their innermost type does, so
			// they are copied, while Unity's serializer skips nested arrays and lists.
			if (pType.IsArray)
			{
				return pType.GetArrayRank() == 1 && Serializable(pType.GetElementType());
			}
			if (pType.IsGenericType)
			{
				return pType.GetGenericTypeDefinition() == typeof(List<>) && Serializable(pType.GetGenericArguments()[0]);
			}
			// Every value type passes, so a struct field is copied whole even without
			// [Serializable], which Unity needs before it serializes a custom struct.
			return pType.IsValueType || pType == typeof(string) || typeof(Object).IsAssignableFrom(pType)
				|| (pType.IsClass && pType.IsDefined(typeof(SerializableAttribute), false) && !pType.IsAbstract && !typeof(Delegate).IsAssignableFrom(pType)
					&& (pType.Namespace == null || !pType.Namespace.StartsWith("System")));
		}

		private static object Copy(object pValue, Dictionary<Object, Object> pMap)
		{
			Object o = pValue as Object;
			Object mapped;
			if ((object)o != null)
			{
				return pMap.TryGetValue(o, out mapped) ? mapped : o;
			}
			// A null field of a plain [Serializable] class stays null in the copy, while Unity's
			// serializer fills such a field with a new instance.
			if (pValue == null || pValue is string || pValue.GetType().IsValueType)
			{
				return pValue;
			}
			Array array = pValue as Array;
			if (array != null)
			{
				Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					a.SetValue(Copy(array.GetValue(i), pMap), i);
				}
				return a;
			}
			object copy = Activator.CreateInstance(pValue.GetType(), true);
			IList list = pValue as IList;
			if (list != null)
			{
				foreach (object item in list)
				{
					((IList)copy).Add(Copy(item, pMap));
				}
				return copy;
			}
			CopyFields(pValue, copy, pMap);
			return copy;
		}
	}
}
