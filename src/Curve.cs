/*
 * Builds a four-key AnimationCurve from value1 to value4, each divided by 10, at times 0, 0.25,
 * 0.75 and 1, and lets other code sample it through getValue. When the object is selected in the
 * editor, the values are clamped to 0–10, the keys are rebuilt and the curve is drawn as a graph.
 */
using UnityEngine;

[AddComponentMenu("Util/Curve")]
public class Curve : MonoBehaviour {
	
	private AnimationCurve value_curve;
	
	public float value1;
	public float value2;
	public float value3;
    public float value4;

    public int test;
	
	// ===============================================
	
	void Awake(){
		
		// For example, value2 = 5 gives a key of 0.5 at time 0.25.
		value_curve = new AnimationCurve();
		value_curve.AddKey(0, value1 / 10f);
		value_curve.AddKey(0.25f, value2 / 10f);
		value_curve.AddKey(0.75f, value3 / 10f);
        value_curve.AddKey(1, value4 / 10f);
	}
	
	public float  getValue( float time){
		
		return value_curve.Evaluate(time);
	}
	
	// ===============================================
	
	void OnDrawGizmosSelected () {
		
		value1 =  Mathf.Clamp( value1 , 0,10 );
		value2 =  Mathf.Clamp( value2 , 0,10 );
		value3 =  Mathf.Clamp( value3 , 0,10 );
        value4 =  Mathf.Clamp( value4 , 0,10 );
		
		if( value_curve == null  ){
			
			value_curve = new AnimationCurve();
			
		}else{
			
			// Takes off the four keys added earlier so that the keys added below follow the
			// current values.
			value_curve.RemoveKey(0);
			value_curve.RemoveKey(0);
			value_curve.RemoveKey(0);
            value_curve.RemoveKey(0);
		}

        Vector3 p = transform.position;
		
		value_curve.AddKey(0, value1 / 10f);
		value_curve.AddKey(0.25f, value2 / 10f);
		value_curve.AddKey(0.75f, value3 / 10f);
        value_curve.AddKey(1, value4 / 10f);
		

		Vector3 i = new Vector3( 0 , value_curve.Evaluate( 0 )* 10 , 0);
		Vector3 f;
		
		float w;
		
		Gizmos.color = Color.red;
		
		// AXIS
		Gizmos.DrawLine( p + new Vector3( 0  , 0 , 0) , p + new Vector3( 20 , 0 , 0) );
		Gizmos.DrawLine( p + new Vector3( 0  , 0 , 0) , p + new Vector3( 0 , 10 , 0) );
		
		// MAX
		Gizmos.DrawLine( p + new Vector3( 0  , 10 , 0) , p + new Vector3( 20 , 10 , 0) );
		Gizmos.DrawLine( p + new Vector3( 20 , 0 , 0) , p + new Vector3( 20 , 10 , 0) );
		
		Gizmos.color = Color.white;
		
		// Samples the curve every 0.01 and scales it into the 20 by 10 frame, with x = w·20 and y
		// = value·10, joining each point to the one before.
		for(w = 0.0f ; w<1 ;  w+=0.01f )
		{
			f.x = (w * 20);
			f.y = value_curve.Evaluate( w ) * 10;
			f.z = 0 ;
			
			Gizmos.DrawLine( p + i , p + f );

			i = f;

		}
	}
}
