/*
 * A vector controller: Update accumulates the integral, takes the derivative from the last error,
 * and returns the weighted sum. A timeFrame of zero makes the derivative non-finite.
 */
using UnityEngine;

public class VectorPid
{
	public float pFactor, iFactor, dFactor;

	Vector3 integral;
	Vector3 lastError;

	public VectorPid(float pFactor, float iFactor, float dFactor)
	{
		this.pFactor = pFactor;
		this.iFactor = iFactor;
		this.dFactor = dFactor;
	}

	public Vector3 Update(Vector3 currentError, float timeFrame)
	{
		integral+=currentError*timeFrame;
		var deriv=(currentError-lastError)/timeFrame;
		lastError=currentError;
		return currentError*pFactor+integral*iFactor+deriv*dFactor;
	}
}
