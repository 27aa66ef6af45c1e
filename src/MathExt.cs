using System;
using UnityEngine;

public static class MathExt
{
			/// <summary>
			/// Returns a shadow of a rect
			/// </summary>
			public static Rect ShadowRect (Rect rect, float shadow)
			{
					return new Rect (rect.x + shadow, 
			                 rect.y + shadow, 
			                 rect.width + shadow, 
			                 rect.height + shadow);
			}
	
			/// <summary>
			/// Indexes of array of objects. Returns -1 if objects aren't found.
			/// </summary>
			public static int IndexOf (UnityEngine.Object[] objs, UnityEngine.Object obj)
			{
					var index = -1;
					for (int i=0; i<objs.Length; i++) {
							if (objs [i] == obj) {
									index = i;
									break;
							}
					}
					return index;
			}	
		
			/// <summary>
			/// Calculates the distance from a point to a line in the shortest possible way, give the point and the
			/// two points between the line lies.
			/// </summary>
			public static float DistanceFromLine (Vector2 P, Vector2 A, Vector2 B)
			{
					float dist = Mathf.Abs ((B.x - A.x) * (A.y - P.y) - (A.x - P.x) * (B.y - A.y)) 
							/ Mathf.Sqrt (Mathf.Pow (B.x - A.x, 2.0f) + Mathf.Pow (B.y - A.y, 2.0f));
				
					return dist;
			}
			
			/// <summary>
			/// Calculates the distance from a point to a line in the shortest possible way, give the point and the
			/// two points between the line lies.
			/// </summary>
			public static float DistanceFromLine (float Px, float Py, float Ax, float Ay, float Bx, float By)
			{
					float dist = Mathf.Abs ((Bx - Ax) * (Ay - Py) - (Ax - Px) * (By - Ay)) 
							/ Mathf.Sqrt (Mathf.Pow (Bx - Ax, 2.0f) + Mathf.Pow (By - Ay, 2.0f));
				
					return dist;
			}
			
			/// <summary>
			/// Calculates the arc tangent in degrees, between 0 and 360.
			/// </summary>
			public static float Atan2Deg(float y, float x)
			{
				float result = Mathf.Rad2Deg * Mathf.Atan2(y,x);
		
				if(result < 0)
		        result += 360;
		
				return result;
			}
			
	
			/// <summary>
			/// Formats in minutes,milliscond,seconds given in float in seconds
			/// </summary>
			public static string formatTime(float seconds)
			{
					if(seconds < 0)
					{
							return "--:--:--";
					}
					else
					{
							int milliseconds = Mathf.FloorToInt(seconds*1000);
				
							int sec = milliseconds / 1000;
							milliseconds %= 1000;
				
							int min = sec / 60;
							sec %= 60;
				
											
							milliseconds /= 10;
				
							return (min < 10 ? "0" : string.Empty) + min + ":" +
									(sec < 10 ? "0" : string.Empty) + sec + ":" +
									(milliseconds < 10 ? "0" : string.Empty) + milliseconds ;				
					
					}
			}
}
