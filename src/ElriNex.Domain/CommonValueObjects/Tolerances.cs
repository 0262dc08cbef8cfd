/*
 * Holds fixed plus and minus limits for width, height, thickness, angle and out-of-square, and
 * checks measured values against them using bounds that include both ends.
 */
using System;

namespace ElriNex.Domain.CommonValueObjects;

/// <summary>
/// Always store rectangular dimensions in mm!
/// </summary>
public sealed class Tolerances
{
	/// <summary>
	/// Each limit is an offset set once in a constructor. Minus limits are subtracted from the
	/// target and plus limits are added to it.
	/// </summary>
	private readonly double _widthPlus;
	private readonly double _widthMinus;
	private readonly double _heightPlus;
	private readonly double _heightMinus;
	private readonly double _thicknessPlus;
	private readonly double _thicknessMinus;
	private readonly double _anglePlus;
	private readonly double _angleMinus;
	private readonly double _outOfSquarePlus;
	private readonly double _outOfSquareMinus;

	/// <summary>
	/// Every limit is optional, so new Tolerances() gives 0.79375 for each linear and out-of-square
	/// limit and 0.5 each way for the angle.
	/// </summary>
	public Tolerances( double widthPlus   = 0.79375,
				 	   double widthMinus  = 0.79375,
				 	   double heightPlus  = 0.79375,
				 	   double heightMinus = 0.79375,
				  	   double thicknessPlus  = 0.79375,
				  	   double thicknessMinus = 0.79375,
				  	   double anglePlus      = 0.5,
				  	   double angleMinus     = 0.5,
				  	   double outOfSquarePlus  = 0.79375,
				  	   double outOfSquareMinus = 0.79375 )
	{	_widthPlus = widthPlus;
		_widthMinus = widthMinus;
		_heightPlus = heightPlus;
		_heightMinus = heightMinus;
		_thicknessPlus = thicknessPlus;
		_thicknessMinus = thicknessMinus;
		_anglePlus = anglePlus;
		_angleMinus = angleMinus;
		_outOfSquarePlus = outOfSquarePlus;
		_outOfSquareMinus = outOfSquareMinus;
	}


	public double WidthPlus    { get { return _widthPlus; } }
	public double WidthMinus   { get { return _widthMinus; } }
	public double HeightPlus   { get { return _heightPlus; } }
	public double HeightMinus  { get { return _heightMinus; } }
	public double ThicknessPlus  { get { return _thicknessPlus; } }
	public double ThicknessMinus { get { return _thicknessMinus; } }
	public double AnglePlus  { get { return _anglePlus; } }
	public double AngleMinus { get { return _angleMinus; } }
	public double OutOfSquarePlus  { get { return _outOfSquarePlus; } }
	public double OutOfSquareMinus { get { return _outOfSquareMinus; } }

	/// <summary>
	/// Both ends are inclusive. If a negative limit makes lowerBound exceed upperBound, or num is
	/// NaN, every call returns false.
	/// </summary>
	static bool TestLinear( double num, double lowerBound, double upperBound ) { return lowerBound <= num && num <= upperBound; }

	/// <summary>
	/// Example: nominal 100 with the default limits accepts 99.20625 through 100.79375, so
	/// 100.79375 passes and 100.8 fails.
	/// </summary>
	public bool TestWidth( double value, double nominal ) { return TestLinear( value, nominal - _widthMinus, nominal + _widthPlus ); }
	public bool TestHeight( double value, double nominal ) { return TestLinear( value, nominal - _heightMinus, nominal + _heightPlus ); }
	public bool TestThickness( double value, double nominal ) { return TestLinear( value, nominal - _thicknessMinus, nominal + _thicknessPlus ); }
	/// <summary>
	/// The angle is reduced to its signed deviation from 90, so 89.7 becomes -0.3 and is held to the
	/// minus limit, 90.3 becomes 0.3 and is held to the plus limit; both pass with the 0.5 default.
	/// </summary>
	public bool TestAngle( double value ) { return TestLinear( value-90, -_angleMinus, _anglePlus ); }
	/// <summary>
	/// Out-of-square is checked around zero rather than a nominal, so the value passed in must
	/// already be a deviation.
	/// </summary>
	public bool TestOutOfSquare( double value ) { return TestLinear( value, -_outOfSquareMinus, _outOfSquarePlus ); }

	/// <summary>
	/// Copies each of the ten limits through the main constructor. A null argument throws
	/// NullReferenceException on the first property read.
	/// </summary>
	public Tolerances( Tolerances tolerances )
		: this(tolerances.WidthPlus,
			   tolerances.WidthMinus,
			   tolerances.HeightPlus,
			   tolerances.HeightMinus,
			   tolerances.ThicknessPlus,
			   tolerances.ThicknessMinus,
			   tolerances.AnglePlus,
			   tolerances.AngleMinus,
			   tolerances.OutOfSquarePlus,
			   tolerances.OutOfSquareMinus ) { }
}
