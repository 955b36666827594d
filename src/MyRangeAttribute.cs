/*
 * Stores a minimum and maximum as either int or float, depending on which constructor the
 * attribute uses.
 */
using UnityEngine;

public class MyRangeAttribute : PropertyAttribute {
	float min_f;
	public float MinF
	{
		get { return min_f; }
	}
	
	float max_f;
	public float MaxF
	{
		get { return max_f; }
	}
	
	int min_i;
	public int MinI
	{
		get { return min_i; }
	}
	
	int max_i;
	public int MaxI
	{
		get { return max_i; }
	}
	
	/// <summary>
	/// Fills only the int pair; MinF and MaxF stay 0. [MyRange(1,5)] picks this overload.
	/// </summary>
	public MyRangeAttribute(int arg_min,int arg_max)
	{
		this.min_i = arg_min;
		this.max_i = arg_max;
	}
	
	/// <summary>
	/// Fills only the float pair; MinI and MaxI stay 0. Mixed arguments such as (0, 1.5f) pick this
	/// overload.
	/// </summary>
	public MyRangeAttribute(float arg_min,float arg_max)
	{
		this.min_f = arg_min;
		this.max_f = arg_max;
	}
}
