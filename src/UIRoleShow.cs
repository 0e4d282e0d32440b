/*
 * Closes the role display panel by destroying its GameObject when return is clicked.
 */
using UnityEngine;

public class UIRoleShow : MonoBehaviour {
	public void OnClickReturn()
	{
        Destroy(gameObject);
	}
}
