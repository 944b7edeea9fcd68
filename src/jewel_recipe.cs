/// <summary>
/// Holds one jewel's color and type, defaulting to blue and three-sided.
/// </summary>
public class jewel_recipe {
	
	public jewel_color color = jewel_color.blue;
	public jewel_type type = jewel_type.three_sided; 
	
}
