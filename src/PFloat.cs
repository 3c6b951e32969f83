/*
 * Holds a number with a unit suffix ("%", "px" or none) and turns it into an absolute size.
 * getTotalValue scales a percentage by the parent size and passes any other value through
 * unchanged. Setters change the number, the unit or both, and Str keeps only the text last given
 * to setValue or Str.
 */
using System;

namespace Welrarel
{
	public class PFloat
	{
		
		private string str="";
		
		
		
		private float f;
		
		private string post="";
		
		/// <summary>
		/// Builds text such as "20%" from 20 and true, then parses it through setValue.
		/// </summary>
		public PFloat (float f, bool percent):this(f+(percent?"%":"px"))
		{
			
			
		}
		
		/// <summary>
		/// A number on its own is stored as a percentage.
		/// </summary>
		public PFloat (float f) : this(f,true){
			this.f=f;
		}
		
		
		public PFloat (string str)
		{
			
			
		
			setValue(str);
			
			
			
		}
		
		
		public override string ToString ()
		{
			return f+post;
		}
		
		public void setToPercentFloat(){
			post="%";	
		}
		
		public void add(float v){
			f=f+v;
		}
		
		public void setToPixelFloat(){
			post="px";
		}
		
		public void setToNoPixelFloat(){
			post="";
		}
		
		public void setToPercentFloat(float value){
			post="%";
			f=value;
		}
		
		public void setToPixelFloat(float value){
			post="px";
			f=value;
		}
		
		public void setToNoPixelFloat(float value){
			post="";
			f=value;
		}
		
		
		
		public bool isPercent(){
			return post.Equals("%");
		}
		
		public bool isPixelSpecified(){
			return post.Equals("px");
		}
		
		public float getPercentToParent(float parentValue){
			return parentValue*(f/100.0f);
		}
		
		/// <summary>
		/// Example: 60 with "%" and a parent of 200 gives 200*(60/100)=120, while 60 with "px" or
		/// no unit gives 60.
		/// </summary>
		public float getTotalValue(float parentValue){
			if(isPercent()){
				return getPercentToParent(parentValue);
				
			}else{
				
				return f;
			}
		}
		
		
		
		public float getValue(){
			return f;
		}
		
		
		
		
		public void setValue(string str){
			this.str=str;
			
			
			
			string cal=str;
			
			
			// "%" is checked before "px". When neither suffix is present, post keeps its previous
			// value, which is empty for a new instance.
			if(str.Contains("%")){
				cal=cal.Replace("%","");
				post="%";
			}else if(str.Contains("px")){
				cal=cal.Replace("px","");
				post="px";
				f=float.Parse(cal);
			}
			
			f=float.Parse(cal);
			
			
			
		}
		
		public void setValue(float f){
			this.f=f;
		}
		
		
		public String Str {
			get {
				return str;
				
			}
			set {
				
				str=value;
				
			}
		}
		
		
		
		
	}
}
