using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {
	//We use these public vars for accessing them throug inspector here.
	public UIAtlas atlasLoadingScreen;
	public UIFont atlasLoadingFont;
	public UIAtlas[] atlasPageArray;
	public UIFont[] atlasFontArray;
	public UIAtlas atlasGUI;
	public UIFont atlasFontGUI;
	public GameObject objectBackground;
	public GameObject objectForeground;
	//We differentiate definitive quality
	public string gameQuality="Portable";
	
	//Objects
	public Object[] animations;
	//Graphics
	public Object[] graphics;
	//Fonts
	public Object[] fonts;
	//SFX
	public Object[] sfx;
	//Start
	void Start () {
		Debug.Log("-------------------------LOADING REPERFECTION-------------------------");
		StartCoroutine(LoadComic());
	}
	void Awake () {
		// Done in Awake so the loading screen's own art is swapped before Start runs the
		// coroutine. For example, "Portable" loads "Graphics/LoadingScreen/ReperLoad Portable".
		UIAtlas atlasUsed = Resources.Load("Graphics/LoadingScreen/ReperLoad " + gameQuality, typeof(UIAtlas)) as UIAtlas;
		atlasLoadingScreen.replacement = atlasUsed;
		UIFont fontUsed = Resources.Load("Graphics/LoadingScreen/CBC Font Load " + gameQuality, typeof(UIFont)) as UIFont;
		atlasLoadingFont.replacement = fontUsed;	
		Debug.Log ("LoadingScreen - Using " + gameQuality + " quality.");
	}
	
	IEnumerator LoadComic()
	{
		objectBackground.animation["LoadingScreen_LogoIn"].time = 0;	
		objectBackground.animation["LoadingScreen_LogoIn"].speed = 1;	
		objectBackground.animation.Play("LoadingScreen_LogoIn");
		//Wait until the animation finishes
		while(objectBackground.animation.isPlaying)
		{
			yield return null;
		}
		// Holds the finished logo for one second before it plays in reverse.
		yield return new WaitForSeconds(1);
		//When finish play backwards
		objectBackground.animation["LoadingScreen_LogoIn"].time = objectBackground.animation["LoadingScreen_LogoIn"].length;
		objectBackground.animation["LoadingScreen_LogoIn"].speed = -1;	
		objectBackground.animation.Play("LoadingScreen_LogoIn");
		//Wait until the animation finishes
		while(objectBackground.animation.isPlaying)
		{
			yield return null;
		}
		//Start forward animation of second layer
		objectForeground.animation["LoadingScreen_LogoIn"].time = 0;	
		objectForeground.animation["LoadingScreen_LogoIn"].speed = 1;	
		objectForeground.animation.Play("LoadingScreen_LogoIn");
		//Wait until the animation finishes
		while(objectForeground.animation.isPlaying)
		{
			yield return null;
		}
		// Artwork is swapped only after the foreground logo has finished playing in.
		UIAtlas atlasUsed = Resources.Load("Graphics/GUI/ReperGUI " + gameQuality, typeof(UIAtlas)) as UIAtlas;
		atlasGUI.replacement = atlasUsed;
		UIFont fontUsed = Resources.Load("Graphics/GUI/CBC Font GUI " + gameQuality, typeof(UIFont)) as UIFont;
		atlasFontGUI.replacement = fontUsed;	
		Debug.Log ("GUI Atlas loaded.");	
		
		//We set here the quality for the atlas of comics pages
		for(int i=0;i<atlasPageArray.Length;i++)
		{
			atlasUsed = Resources.Load("Graphics/Pages/Page"+i+"/Page"+i+" Atlas " + gameQuality, typeof(UIAtlas)) as UIAtlas;
			Debug.Log("New atlas: " + atlasUsed + " on reference: " + atlasPageArray[i]);
			atlasPageArray[i].replacement = atlasUsed;
		}
		
		//Now we will load the quality for texts for pages
		fontUsed = Resources.Load("Graphics/Pages/Page0/CBC Font Cover " + gameQuality, typeof(UIFont)) as UIFont;	
		Debug.Log("New font: " + fontUsed + " on reference: " + atlasFontArray[0]);		
		atlasFontArray[0].replacement = fontUsed;
		fontUsed = Resources.Load("Graphics/Pages/Page7/CBC Font Credits " + gameQuality, typeof(UIFont)) as UIFont;	
		Debug.Log("New font: " + fontUsed + " on reference: " + atlasFontArray[3]);
		atlasFontArray[3].replacement = fontUsed;
		
		// The comic loads under the loading screen while the foreground logo plays out.
		Application.LoadLevelAdditive("Comic");
		
		//When finish play backwards
		objectForeground.animation["LoadingScreen_LogoIn"].time = objectForeground.animation["LoadingScreen_LogoIn"].length;
		objectForeground.animation["LoadingScreen_LogoIn"].speed = -1;	
		objectForeground.animation.Play("LoadingScreen_LogoIn");
		//Wait until the animation finishes
		while(objectForeground.animation.isPlaying)
		{
			yield return null;
		}
		//Desactivate everything
		gameObject.SetActiveRecursively(false);
	}
}
