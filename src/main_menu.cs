/*
 * Loads the scene numbered loadLevel when a left click's ray, within 100 units, hits an object
 * named button_name.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class main_menu : MonoBehaviour
{
	private Ray ray;
	
	private RaycastHit hit;
	
	public Transform target;
	
	public string button_name;
	
	public int loadLevel;

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray,out hit,100))
			{
				target = hit.transform;
				if (target.name == button_name)
				{
					Application.LoadLevel(loadLevel);
				}
			}
		}
	}
}
