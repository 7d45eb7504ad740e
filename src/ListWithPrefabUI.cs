using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of rows cloned from an inactive template child; rows go under the template's parent.
/// </summary>
public class ListWithPrefabUI : MonoBehaviour {
	public GameObject itemTemplate;
	
	private List<GameObject> items = new List<GameObject>();
	
	void Awake() {
		itemTemplate.SetActive(false);
	}
	
	public void SetListSize(int n) {
		while(items.Count < n) {
			GameObject item = Instantiate(itemTemplate, itemTemplate.transform.parent);
			item.SetActive(true);
			items.Add(item);
		}
		while(items.Count > n) {
			Destroy(items[items.Count - 1]);
			items.RemoveAt(items.Count - 1);
		}
	}
	
	public void SetItemAt<T>(int i, Action<T> action) where T : Component {
		action(items[i].GetComponent<T>());
	}
}
