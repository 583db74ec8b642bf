/*
 * Holds one display entry of two messages with their colours, a timer byte and an alignment flag;
 * set fills every field and resets changePass to 10.
 */
using UnityEngine;

public class MessageLine {

		public string message1;
		public string message2;

		public Color color1;
		public Color color2;

		public byte changeTime;
		public byte changePass;

		public bool alignRight;	

		public void set(string msg1,string msg2, Color c1, Color c2,byte timer, bool right){
			message1 = msg1;
			message2 = msg2;
			color1 = c1;
			color2 = c2;
			changeTime = timer;
			alignRight = right;

			changePass = 10;
		}
}
