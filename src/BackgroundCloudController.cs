/*
 * Scrolls up to two background clouds leftward each frame, holding them in two slots. A cloud that
 * drifts past x -20 is destroyed and its slot emptied. The first slot is refilled at once, and the
 * second only once the first cloud reaches x -10, which staggers them. Each new cloud is a copy of
 * one of ten template objects picked at random, placed just beyond the right edge of the camera
 * view.
 */
using UnityEngine;

public class BackgroundCloudController : MonoBehaviour
{
	public GameObject imageCloud1;
	public GameObject imageCloud2;
	public GameObject imageCloud3;
	public GameObject imageCloud4;
	public GameObject imageCloud5;
	public GameObject imageCloud6;
	public GameObject imageCloud7;
	public GameObject imageCloud8;
	public GameObject imageCloud9;
	public GameObject imageCloud10;
	public float CloudSpeed = 1;
	
	private GameObject _currentCloud;
	public GameObject CurrentCloud
	{
		get
		{
			return _currentCloud; 
		}
		set
		{
			_currentCloud = value;
		}
	}
	
	private GameObject _currentCloud2;
	public GameObject CurrentCloud2
	{
		get
		{
			return _currentCloud2; 
		}
		set
		{
			_currentCloud2 = value;
		}
	}
	
	void Update () 
	{
		UpdateClouds();
	}
	
	private void UpdateClouds()
	{
		MoveCloud(CurrentCloud);
		MoveCloud(CurrentCloud2);

		// Remove any clouds that are off screen
		if(DestroyCloudIfNeeded(CurrentCloud))
		{
			CurrentCloud = null;
		}
		if(DestroyCloudIfNeeded(CurrentCloud2))
		{
			CurrentCloud2 = null;
		}
		
		if(CurrentCloud == null)
		{
			CurrentCloud = CreateCloud(true);
		}
		else
		{
			if(CurrentCloud2 == null)
			{
				// If CloudSpeed is 1 and the first cloud spawned at x 12, the second appears 22
				// seconds later.
				if(CurrentCloud.transform.position.x <= -10)
				{
					CurrentCloud2 = CreateCloud(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Drifts the cloud left by CloudSpeed units a second.
	/// </summary>
	private void MoveCloud(GameObject cloud)
	{
		if(cloud == null)
			return;
		
		Vector3 position = cloud.transform.position;
		position.x -= CloudSpeed * Time.deltaTime;
		cloud.transform.position = position;
	}
	
	private bool DestroyCloudIfNeeded(GameObject cloud)
	{
		bool destroyed = false;
		
		if(cloud == null)
			return destroyed;
		
		// This limit is a fixed world position, not the left edge of the screen.
		if(cloud.transform.position.x <= -20)
		{
			cloud.gameObject.SetActive(false);
			Destroy(cloud.gameObject);
			destroyed = true;
		}
		
		return destroyed;
	}
	
	private GameObject CreateCloud(bool isCloud1)
	{
		GameObject cloud = GetRandomCloud();
		
		float zIndex = 2;
		// The second slot sits at z 2.1, so the two clouds never share a depth.
		if(isCloud1)
			zIndex = 2;
		else
			zIndex = 2.1f;
		
		Camera camera = Camera.main;
		// Converting the top-right screen corner at the far clip plane gives the view's right edge
		// in world units, and the +2 starts the cloud just off screen.
		Vector3 topRight = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth,camera.pixelHeight,camera.farClipPlane));
		
		// The template itself is moved and activated here, and the copy returned below takes its
		// position.
		cloud.transform.position = new Vector3(topRight.x + 2, Random.Range(1f, 10f),zIndex);
		cloud.gameObject.SetActive(true);
		
		return Instantiate(cloud, cloud.transform.position, Quaternion.identity) as GameObject;
	}
	
	private GameObject GetRandomCloud()
	{
		// The integer overload excludes the maximum, so index runs from 1 to 10 and the default
		// case is never reached.
		int index = Random.Range(1, 11);
		GameObject image = imageCloud1;
		
		switch(index)
		{
			case 1:
				image = imageCloud1;
				break;
			case 2:
				image = imageCloud2;
				break;
			case 3:
				image = imageCloud3;
				break;
			case 4:
				image = imageCloud4;
				break;
			case 5:
				image = imageCloud5;
				break;
			case 6:
				image = imageCloud6;
				break;
			case 7:
				image = imageCloud7;
				break;
			case 8:
				image = imageCloud8;
				break;
			case 9:
				image = imageCloud9;
				break;
			case 10:
				image = imageCloud10;
				break;
			default:
				image = imageCloud1;
				break;
		}
		
		return image;
	}
}
