/*
 * Navigates between screens kept in an array, showing one at a time. It records a stack of
 * previous screen indices: Escape goes back along that stack, and quits the application when the
 * stack is empty. It also shows aim and mission messages received through MessageBus.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuController : MonoBehaviour
{
	public int currentScreen {get; private set;}
	public IScreenController firstScreen;
	static MenuController m_Instance;
	public IScreenController[] screens;
	public AimMessageController aimMessage;

	List<int> screenStack = new List<int>();
	[ExecuteInEditMode, ContextMenu("Обновить список экранов")]
	void FindScreens()
	{
		screens = FindObjectsOfType<IScreenController>();
	}

	void Start()
	{
		PlayerInfo.SetDefaults();
        GoToScreen(firstScreen.GetType());
        // Removing the handler before adding it keeps it from being subscribed twice.
        MessageBus.OnParamChanged -= OnParamChangedValue;
        MessageBus.OnParamChanged += OnParamChangedValue;
        
        // Activates Google Play Games five seconds after start.
        Invoke("ActivateGPGS",5);
    }
    
    private void ActivateGPGS()
    {
		GooglePlayGames.PlayGamesPlatform.Activate();
    }
    
    public void PlayClick()
    {
        SoundManager.Play("click", false, true);
    }

	void OnParamChangedValue(MessageBus.Params param, object value)
	{
		switch (param)
		{
		    case MessageBus.Params.aimMessage:
		        if (value is string)
		            aimMessage.Show((string) value, 5, null);
		        break;
		    case MessageBus.Params.missionComplete:
		        if (value is string)
		        {
		            var title = (string) value;
		            var missionInfo = Missions.GetByTitle(title);
		            // The mission's title is looked up as a format string and filled with the
		            // mission's value cast to int. That text is then placed in the
		            // "mission_completed" message.
		            var result = string.Format(Localizator.s(title), (int)missionInfo.GetValue());

		            aimMessage.Show(string.Format(Localizator.s("mission_completed"), Localizator.s(result)), 5, missionInfo.GetSprite());
		        }
		        break;
		}
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GoPrevScreen();
		}
	}

	public void ClearStack()
	{
		screenStack.Clear ();
	}

	public void GoToScreen(System.Type ofType)
	{
		GoToScreen (ofType, true);
	}

	public void GoToScreen(System.Type ofType, bool addToStack)
	{
		for (int i = 0; i < screens.Length; i++)
		{
			// Only the first screen with exactly this runtime type is opened. With no match,
			// nothing happens and no screen is hidden.
			if(screens[i].GetType() == ofType)
			{
				GoToScreen(i, addToStack);
				break;
			}
		}
	}

	public void GoToScreen(int id)
	{
		GoToScreen (id, true);
	}

	public void GoToScreen(int id, bool addToStack)
	{
        SoundManager.Play("click", false, true);
		HideAll ();
		// The previous index goes on the stack only when the screen changes and addToStack is
		// true.
		if (currentScreen != id) {
			if (addToStack) {
				screenStack.Add (currentScreen);
			}
		}
		if (id >= 0 && id < screens.Length) {
			currentScreen = id;
			screens [id].Show ();
		} else if (screens.Length > 0) {
			screens [0].Hide ();
			currentScreen = 0;
		}
	}

	public void GoNextScreen()
	{
		if (currentScreen + 1 < screens.Length) 
		{
			GoToScreen (currentScreen + 1);
		}
	}

	public void GoPrevScreen()
	{
		if(screenStack.Count > 0)
		{
			// Goes back without pushing onto the stack, then drops the top entry. For example,
			// with stack [0, 2] and current screen 3, screen 2 opens and the stack becomes [0].
			GoToScreen(screenStack[screenStack.Count-1], false);
			if(screenStack.Count > 0)
				screenStack.RemoveAt(screenStack.Count-1);
		}
        else {
			Application.Quit();
		}
	}

	private void HideAll()
	{
		foreach (IScreenController sc in screens) 
		{
			if(sc != null)	
			sc.Hide();
		}
	}

	public static MenuController instance
	{
		get{
			if (m_Instance == null) {
				m_Instance = FindObjectOfType<MenuController> ();
			}
			return m_Instance;
		}
	}
}
