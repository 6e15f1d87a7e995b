/*
 * Tolerance comparisons for floats and vectors; the bound is inclusive, so 0.5 and 0.75 match at
 * tolerance 0.25.
 */
using UnityEngine;

public static class MathUtilities {

	public static bool IsApproximately(float a, float b, float tolerance){
		return Mathf.Abs(a - b) <= tolerance;
	}

	// Compares per component.
	public static bool IsApproximately(Vector3 a, Vector3 b, float tolerance = 0.01f){
		return IsApproximately(a.x, b.x, tolerance) && IsApproximately(a.y, b.y, tolerance) && IsApproximately(a.z, b.z, tolerance);
	}
}
