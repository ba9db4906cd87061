/*
 * Merges the meshes of direct children into one new GameObject per shared material, so parts
 * sharing a material render as one mesh. InitBodyParts collects active parts with enabled
 * renderers, groups them by sharedMaterial, destroys earlier combined objects and registers
 * exhaust elements. Combine runs that, bakes each group, hides the originals and parents the
 * result to this object's parent. EnableIndividualParts shows the parts again and removes the
 * combined objects. With isHome, Start combines at once and the results go into
 * SetupLevel.homeObjects.
 */
using UnityEngine;
using System.Collections.Generic;
public class CombineMeshes : MonoBehaviour
{
	Vector3 originalPosition;
	Quaternion originalRotation;
	Vector3 originalScale;
	public List<BodyPart> allBodyParts = new List<BodyPart>();
	public Dictionary<Material, List<BodyPart>> materialPartsLists = new Dictionary<Material, List<BodyPart>>();
	public List<GameObject> combinedParts = new List<GameObject>();
	public bool combine = false;
	public bool enableIndividualParts = false;
	public bool isHome = false;
	
	void Start()
	{
		if (isHome)
		{
			Combine();
		}
		else
			InitBodyParts();
	}
	
	public class BodyPart
	{
		public MeshRenderer rend;
		public MeshFilter filter;
		public GameObject go;
		public Transform trans;
		
		public BodyPart(MeshRenderer rend, MeshFilter filter, GameObject go, Transform trans)
		{
			this.rend = rend;
			this.filter = filter;
			this.go = go;
			this.trans = trans;
		}
	}
	
	//Initialize every mesh entity found in the gameObject to which this script is attached
	public void InitBodyParts()
	{
		allBodyParts.Clear();
		materialPartsLists.Clear();
	
		// Meshes made with new Mesh are assets that outlive their GameObject, so each combined
		// mesh is destroyed along with its object.
		int count = combinedParts.Count;
		if(count > 0)
		{
			for(int i = 0; i < count; i++)
			{
				GameObject go = combinedParts[i];
				Destroy(go.GetComponent<MeshFilter>().sharedMesh);
				Destroy(go);
			}
		}
		combinedParts.Clear();
		
		if(ExhaustManager.Instance != null)
		{
			// Clears the exhaust list before the RegisterExhaust calls below.
			ExhaustManager.Instance.exhaustParts.Clear();
		}
		foreach(Transform child in transform)
		{
			MeshFilter filter = child.GetComponent<MeshFilter>();
			MeshRenderer rend = child.GetComponent<MeshRenderer>();
			// Parts hidden by an earlier Combine are inactive here and get skipped.
			// EnableIndividualParts has to run before another Combine if they are to be collected
			// again.
			if (filter != null && rend != null && filter.gameObject.activeInHierarchy && rend.enabled)
			{
				allBodyParts.Add(new BodyPart(rend, filter, child.gameObject, child));
				ExhaustElement[] exhaustElement = child.gameObject.GetComponentsInChildren<ExhaustElement>();
				if(exhaustElement != null)
				{
					for(int j = 0; j < exhaustElement.Length;j++)
					{
						Debug.Log ("Exhaust " + exhaustElement[j].name);
						
						exhaustElement[j].RegisterExhaust();
					}
				}
			}
		}
		
		foreach(BodyPart body in allBodyParts)
		{
			// Grouping uses only the renderer's first shared material.
			if(!materialPartsLists.ContainsKey(body.rend.sharedMaterial))
			{
				materialPartsLists.Add(body.rend.sharedMaterial, new List<BodyPart>());
			}
			
			materialPartsLists[body.rend.sharedMaterial].Add(body);
		}
	}
	
	public void EnableIndividualParts()
	{
		foreach(BodyPart body in allBodyParts)
		{
			body.go.SetActive(true);
		}
		int count = combinedParts.Count;
		if(count > 0)
		{
			for(int i = 0; i < count; i++)
			{
				print(count);
				GameObject go = combinedParts[i];
				Destroy(go.GetComponent<MeshFilter>().sharedMesh);
				Destroy(go);
			}
		}
		combinedParts.Clear();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	//Combine meshes of parts with same materials
	public void Combine()
	{
		if (isHome)
		{
			SetupLevel.Instance.homeObjects.Clear();
		}
		
		InitBodyParts();
		foreach(KeyValuePair<Material, List<BodyPart>> pair in materialPartsLists)
		{
			List<CombineInstance> ci = new List<CombineInstance>();
			int layer = 0;
			foreach(BodyPart body in pair.Value)
			{
				CombineInstance c;
				c = new CombineInstance();
				c.mesh = body.filter.sharedMesh;
				// Vertices are baked in world space. The new object starts at world origin and
				// keeps that pose when parented, so the result lines up with the parts as they
				// stand at this moment.
				c.transform = body.trans.localToWorldMatrix;
				ci.Add(c);
				body.go.SetActive(false);
				// Each combined object takes the layer of the last part in its group.
				layer = body.go.layer;
			}
			GameObject combineGO = new GameObject(pair.Key.name);
			combineGO.layer = layer;
			if(isHome)
			{
				SetupLevel.Instance.homeObjects.Add(combineGO);
			}
			combineGO.transform.parent = transform.parent;
			MeshFilter filter = combineGO.AddComponent<MeshFilter>();
			
			filter.sharedMesh = new Mesh();
			if(isHome)
				filter.sharedMesh.name = "Home";
				else filter.sharedMesh.name = "Truck";
			filter.sharedMesh.CombineMeshes(ci.ToArray());
			
			MeshRenderer render = combineGO.AddComponent<MeshRenderer>();
			
			render.sharedMaterial = pair.Key;
			combinedParts.Add(combineGO);
			
		}
		// The garbage collection and asset unload run after the old combined meshes were destroyed
		// in InitBodyParts.
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
	}
	
	
}
