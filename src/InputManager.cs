/*
 * Lets the player queue crop fields for the bees by clicking them, and keeps each field's marker
 * in step with that queue. It tracks 18 fields and a five-slot queue. In each field's status, 1
 * means queued, 2 means handed out by GetNextInQueue, and 0 means removed. Clicking a crop toggles
 * it in or out of the queue, and clicking a bee sends SplatBee upward. GetNextInQueue pops the
 * front field and shifts the rest forward. Every queue change ends in SetQueueDisplay, which
 * repaints the markers and relies on the arrays and markers built in Awake.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class InputManager : MonoBehaviour
{
	int FIELDS = 18;
	
	public TextMesh[] cropStatusText;
	
	public int[] cropStatuses;

	int MAX_QUEUES = 5;
	
	public int[] queue_order;
	
	private Ray ray;
	
	private RaycastHit hit;
	
	public Transform target;
	
	private string[] field_anim = {"Target/Target_0","Target/Target_1","Target/Target_2","Target/Target_3","Target/Target_4","Target/Target_5","Target/Target_empty"};
	
	private Texture2D[] field_ui_textures;
	
	private Transform[] field_ui;

	public virtual void Awake()
	{
		cropStatusText = new TextMesh[FIELDS];
		cropStatuses = new int[FIELDS];
		queue_order = new int[MAX_QUEUES];
		// This replaces the array made on the line above. A value of -1 marks an empty slot, and
		// all queue code checks for it.
		queue_order = (new int[] {-1,-1,-1,-1,-1});
		field_ui_textures = new Texture2D[field_anim.Length];
		int i = 0;
		while (i < field_anim.Length)
		{
			field_ui_textures[i] = Resources.Load(field_anim[i]) as Texture2D;
			i++;
		}
		field_ui = new Transform[FIELDS];
		int j = 0;
		while (j < FIELDS)
		{
			// Lays the markers out in two rows of nine. j % 9 picks the column, spaced 0.73 apart
			// from -2.7, and integer j / 9 picks the row. For example, j = 10 gives x = -1.97 and
			// y = 1.35.
			GameObject newField = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("field_ui"),new Vector3((-2.7f + j % 9 * 0.73f),((Mathf.Floor(j / 9) != 0) ? (1.35f) : (2.1f)),-5),Quaternion.Euler(-90,0,0));
			field_ui[j] = newField.transform;
			field_ui[j].name = "field_ui_" + j;
			field_ui[j].parent = transform;
			// Index 6 is the last path in field_anim, so every marker starts with that texture.
			field_ui[j].gameObject.renderer.material.mainTexture = field_ui_textures[6];
			j++;
		}
		SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[15], SFXManager.AUDIO_VOLUMES[15]);
		SetQueueDisplay();
	}

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray,out hit,100))
			{
				target = hit.transform;
				if (target.name == "bee")
				{
					target.gameObject.SendMessageUpwards("SplatBee", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					int i = 0;
					while (i < FIELDS)
					{
						// Crops are matched by the name "crop_" plus the index, so only indices 0
						// to 17 are recognised.
						if (target.name == "crop_" + i)
						{
							AddInQueue(i);
						}
						i++;
					}
				}
			}
		}
	}
	
	public virtual void AddInQueue(int _field)
	{
		// A field with status 2 is not queued again; the click only plays a sound.
		if (cropStatuses[_field] == 2)
		{
			SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[6], SFXManager.AUDIO_VOLUMES[6]);
		}
		else
		{
			int i = 0;
			while (i < queue_order.Length)
			{
				// Clicking a field that is already queued takes it out of the queue instead.
				if (queue_order[i] == _field)
				{
					SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[7], SFXManager.AUDIO_VOLUMES[7]);
					RemoveFromQueue(_field,i);
					return;
				}
				i++;
			}
			// The queue is packed from the front, so a filled last slot means all five slots are
			// used.
			if (queue_order[(queue_order.Length - 1)] != -1)
			{
				SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[8], SFXManager.AUDIO_VOLUMES[8]);
			}
			else
			{
				AddToQueue(_field);
				SFXManager.PlayAudio(SFXManager.AUDIO_NAMES[6], SFXManager.AUDIO_VOLUMES[6]);
			}
		}
	}

	public virtual void AddToQueue(int _field)
	{
		int i = 0;
		while (i < queue_order.Length)
		{
			if (queue_order[i] == -1)
			{
				queue_order[i] = _field;
				cropStatuses[queue_order[i]] = 1;
				break;
			}
			i++;
		}
		SetQueueDisplay();
	}

	public virtual void RemoveFromQueue(int _field, int _index)
	{
		cropStatuses[queue_order[_index]] = 0;
		queue_order[_index] = -1;
		// Shifts later entries left to close the gap. For example, [3,7,9,-1,-1] with index 1
		// removed becomes [3,9,-1,-1,-1].
		int i = _index + 1;
		while (i < queue_order.Length)
		{
			queue_order[i - 1] = queue_order[i];
			i++;
		}
		queue_order[(queue_order.Length - 1)] = -1;
		SetQueueDisplay();
	}

	public virtual int GetNextInQueue(int _bee)
	{
		// Returns -1 when the queue is empty and leaves all state unchanged.
		if (queue_order[0] < 0)
		{
			return -1;
		}
		int fieldToReturn = queue_order[0];
		cropStatuses[queue_order[0]] = 2;
		int i = 0;
		while (i < queue_order.Length - 1)
		{
			queue_order[i] = queue_order[i + 1];
			i++;
		}
		queue_order[queue_order.Length - 1] = -1;
		SetQueueDisplay();
		return fieldToReturn;
	}

	public virtual void SetQueueDisplay()
	{
		int i = 0;
		while (i < FIELDS)
		{
			field_ui[i].gameObject.renderer.material.mainTexture = field_ui_textures[6];
			// Handed-out fields show texture 0. The loop below overwrites queued fields, so slot j
			// shows texture j + 1 (textures 1 to 5) and is marked status 1.
			if (cropStatuses[i] == 2)
			{
				field_ui[i].gameObject.renderer.material.mainTexture = field_ui_textures[0];
			}
			i++;
		}
		int j = 0;
		while (j < queue_order.Length)
		{
			if (queue_order[j] >= 0)
			{
				field_ui[queue_order[j]].gameObject.renderer.material.mainTexture = field_ui_textures[j + 1];
				cropStatuses[queue_order[j]] = 1;
			}
			j++;
		}
	}
}
