/*
 * On Start, sets this object's material render queue to rq, which sets its draw order.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class rq_set : MonoBehaviour
{
	public int rq;

	public virtual void Start()
	{
		gameObject.renderer.material.renderQueue = rq;
	}
}
