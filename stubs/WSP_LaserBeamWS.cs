// Stand-in for the WSP laser-beam asset: FireLaser sends its message with its damage to each
// collider that its beam, a line from the laser along its z angle, crosses.
using UnityEngine;

public class WSP_LaserBeamWS : MonoBehaviour
{
	public string message = "OnLaserToPlayer";
	public float damage = 1f;
	public float range = 30f;

	public void FireLaser()
	{
		float a = transform.rotation.eulerAngles.z * Mathf.PI / 180f;
		Vector3 from = transform.position, dir = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0);
		foreach (Collider c in FindObjectsOfType(typeof(Collider)))
		{
			if (c.transform.root == transform.root || !Crosses(c.bounds, from, dir)) continue;
			c.gameObject.SendMessage(message, damage);
		}
	}

	// Slab test of the beam segment against the box, in x and y.
	bool Crosses(Bounds b, Vector3 from, Vector3 dir)
	{
		float t0 = 0f, t1 = range;
		float[] o = { from.x, from.y }, d = { dir.x, dir.y }, lo = { b.min.x, b.min.y }, hi = { b.max.x, b.max.y };
		for (int i = 0; i < 2; i++)
		{
			if (Mathf.Abs(d[i]) < 1e-6f)
			{
				if (o[i] < lo[i] || o[i] > hi[i]) return false;
				continue;
			}
			float ta = (lo[i] - o[i]) / d[i], tb = (hi[i] - o[i]) / d[i];
			t0 = Mathf.Max(t0, Mathf.Min(ta, tb));
			t1 = Mathf.Min(t1, Mathf.Max(ta, tb));
		}
		return t0 <= t1;
	}
}
