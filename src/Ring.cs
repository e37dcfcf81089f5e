/*
 * A ring-shaped area test. Update sets inside when from lies strictly between the inner and outter
 * radii around relative, and clears it while active is false. OnValidate clamps the radii so that
 * 0 ≤ inner ≤ outter. Restrain fits this ring into the hole of another ring or around it.
 */
using UnityEngine;

[System.Serializable]
public class Ring {
	[HideInInspector] public bool active = true;
	public float outter;
	public float inner;
	
	public bool inside { get; set; }

	public void Update(Vector3 relative, Vector3 from)
	{
		if (!active)
		{
			Inactive();
			return;
		}
		Active(relative, from);
	}

	void Inactive()
	{
		inside = false;
	}

	void Active (Vector3 relative, Vector3 from)
	{
		// Squared distances are compared so no square root is needed. With inner 1 and outter 3, a
		// distance of 2 gives 4 < 9 and 4 > 1, so inside is true. A distance of exactly 3 or 1
		// gives false.
		bool insideOutter = (from - relative).sqrMagnitude < outter * outter;
		bool insideInner = (from - relative).sqrMagnitude > inner * inner;
		inside = insideOutter && insideInner;
	}

	public void Copy (Ring ring)
	{
		outter = ring.outter;
		inner = ring.inner;
		active = ring.active;
	}

	public void OnValidate()
	{
		outter = Mathf.Max(0, outter);
		float limitInner = Mathf.Min(inner, outter);
		inner = Mathf.Max(0, limitInner);
	}

	public void Restrain(bool outside, Ring other)
	{
		float limitOutter = 0;
		float limitInner = 0;

		if (!outside)
		{
			// Inside case: outter is capped at the other ring's inner radius, then inner is kept
			// at or below outter, and both stay at or above zero.
			limitOutter = Mathf.Min(outter, other.inner);
			outter = Mathf.Max(0, limitOutter);
			limitInner = Mathf.Min(inner, outter);
			inner = Mathf.Max(0, limitInner);
		}
		else
		{
			// Outside case: outter grows to at least the other ring's outter.
			outter = Mathf.Max(other.outter, outter);
			limitInner = Mathf.Min(inner, outter);
			// Outside: inner is kept at or beyond the other ring's outter.
			inner = Mathf.Max(other.outter, limitInner);
		}
	}

}
