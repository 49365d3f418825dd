/*
 * Builds a keypad-driven debug menu that jumps to any scene or adds any collectable to the
 * inventory. Start reads scene build names and collectable IDs from AllScenesData into static
 * string lists. It then clones a template button per entry into two scrollable columns and links
 * the four fixed buttons into a 2x2 grid. Update turns numeric-keypad presses into ManageInput
 * calls, which move the highlight or act on the highlighted button. button1 opens the scene list
 * and stores the picked name, and button2 loads that scene; button3 and button4 do the same for
 * items.
 */
using System.Collections.Generic;
using TS.Items;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class DebugMenuManager : MonoBehaviour
{
		
   public SceneDataSO AllScenesData;
   public UserDataManager userDataManager;
   public GameplaySceneManager gameplaySceneManager;
   
   /// <summary>
   /// Filled by Start in list order, so index 0 is the top entry that activating button1 selects.
   /// </summary>
   public  List<MenuItemButton> ScenesButtons = new ();
   public  List<MenuItemButton> ItemsButtons = new ();
   
   /// <summary>
   /// Grid layout set in Start: button1 top-left, button2 top-right, button3 bottom-left, button4
   /// bottom-right.
   /// </summary>
   public MenuItemButton button1;
   public MenuItemButton button2;
   public MenuItemButton button3;
   public MenuItemButton button4;
   /// <summary>
   /// The one button with the highlight on; every move or activation in ManageInput starts from it.
   /// </summary>
   public INavItem currentOption;


   public ScrollRect ScenesScroll; 
   public ScrollRect itemsScroll; 

   public GameObject containerScenes;
   public GameObject containerItems;

   public MenuItemButton baseButtonScenes;
   public MenuItemButton baseButtonItems;


   /// <summary>
   /// The scene and item lists are static, so they are cleared here to give the next instance empty
   /// lists to fill.
   /// </summary>
   private void OnDestroy()
   {
      userDataManager = null;
      gameplaySceneManager = null;
      sceneList?.Clear();
      itemList?.Clear();
      gameplaySceneManager = null;
   }

   private void Start()
   {
      
      GetAllScenes();
      GetAllItems();
      
      
      // Only the links set here exist, so moving off an edge of the grid finds no neighbour and
      // the highlight stays put.
      button1.SetMovement(new NavReferences()
      {
         down = button3,
         right = button2
      });
      button2.SetMovement(new NavReferences()
      {
         left = button1,
         down = button4
      });
      button3.SetMovement(new NavReferences()
      {
         up = button1,
         right = button4
      });
      button4.SetMovement(new NavReferences()
      {
         left = button3,
         up = button2
      });

      // The container is sized to 122.9 units per entry so the scroll view can reach the last
      // button; 3 scenes give a height of 368.7.
      containerScenes.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sceneList.Count * 122.9f);
      var i = 0;
      MenuItemButton lastButton = null;
      // Each clone is offset from the template's own position by -122 times its index: 0, -122,
      // -244 and so on.
      var position = new Vector2(0, -122);
      foreach (var scene in sceneList)
      {
	      var tmpButton = Instantiate(baseButtonScenes, containerScenes.transform);
	      tmpButton.GetComponent<RectTransform>().anchoredPosition += position * i;
	      tmpButton.Text.text = scene;
	      tmpButton.gameObject.name = "SCENE:" + scene;
	      i++;
	      // Each new button links up to the previous one and the previous one links down to it,
	      // forming a chain; the first has no up link and the last no down link.
	      tmpButton.SetMovement(new NavReferences()
	      {
		      up = lastButton
	      });
	      if (lastButton != null)
	      {
		      lastButton.navigationReferences.down = tmpButton;
	      }
	      ScenesButtons.Add(tmpButton);
	      lastButton = tmpButton;
      }
      // The template stays in the hierarchy but hidden, so only the clones show.
      baseButtonScenes.gameObject.SetActive(false);


      containerItems.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemList.Count * 122.9f);
      i = 0;
      lastButton = null;
      foreach (var item in itemList)
      {
	      var tmpButton = Instantiate(baseButtonItems, containerItems.transform);
	      tmpButton.GetComponent<RectTransform>().anchoredPosition += position * i;
	      tmpButton.Text.text = item;
	      tmpButton.gameObject.name = "ITEM:" + item;
	      i++;
	      tmpButton.SetMovement(new NavReferences()
	      {
		      up = lastButton
	      });
	      if (lastButton != null)
	      {
		      lastButton.navigationReferences.down = tmpButton;
	      }
	      ItemsButtons.Add(tmpButton);
	      lastButton = tmpButton;
      }
      baseButtonItems.gameObject.SetActive(false);

      // Menu starts on the top-left button with both lists hidden.
      currentOption = button1;
      currentOption.EnableHighlight(true);
      
      // Each hide is wrapped in an empty catch, so an unassigned reference does not stop the rest
      // of Start.
      try
      {
	      ScenesScroll.gameObject.SetActive(false);
      }
		catch{}
      try
      {
	      itemsScroll.gameObject.SetActive(false);
      }
		catch{}
      try
      {
	      containerScenes.gameObject.SetActive(false);
      }
		catch{}
      try
      {
	      containerItems.gameObject.SetActive(false);
      }
		catch{}
   }

   private void Update()
   {
      // The else-chain handles one key per frame, in the order 8, 2, 4, 6, 5.
      if (Input.GetKeyDown(KeyCode.Keypad8))
      {
         ManageInput(UserInputManager.UserAction.DPADMove, new Vector2(0, 1));
      }
      else
      {
         if (Input.GetKeyDown(KeyCode.Keypad2))
         {
            ManageInput(UserInputManager.UserAction.DPADMove, new Vector2(0,-1));
         }
         else
         {
            if (Input.GetKeyDown(KeyCode.Keypad4))
            {
               ManageInput(UserInputManager.UserAction.DPADMove, new Vector2(-1,0));
            }
            else
            {
               if (Input.GetKeyDown(KeyCode.Keypad6))
               {
                  ManageInput(UserInputManager.UserAction.DPADMove, new Vector2(1,0));
               }
               else
               {
                  if (Input.GetKeyDown(KeyCode.Keypad5))
                  {
                     ManageInput(UserInputManager.UserAction.ActionateHintable, null);
                  }
               }
            }
         }
      }

   }

   /// <summary>
   /// Static, so they are shared by every instance; GetAllScenes and GetAllItems only append to
   /// them.
   /// </summary>
   public static List<string> sceneList = new List<string>();
   public static List<string> itemList = new List<string>();

   /// <summary>
   /// Adds nothing when AllScenesData is unassigned, which leaves the scene column empty.
   /// </summary>
   private void GetAllScenes()
   {
      if (AllScenesData != null)
      {
         foreach (var tmpScene in AllScenesData.gameScenes.scenes)
         {
            sceneList.Add(tmpScene.SceneBuildName);
         }
      }
   }
   
   private void GetAllItems()
   {
      if (AllScenesData != null)
      {
         foreach (var tmpItem in AllScenesData.collectableDefinition.GetCollectableList())
         {
            itemList.Add(tmpItem.interactableID);
         }
      }
   }
   
   /// <summary>
   /// Loads by build name in the default single mode, which replaces the loaded scenes.
   /// </summary>
   private void GoToScene(string scene)
   {
      SceneManager.LoadSceneAsync(scene);
   }
   
   /// <summary>
   /// Looks up the collectable for the ID through AllScenesData and passes it to the gameplay scene
   /// manager.
   /// </summary>
   private void AddItem(string item )
   {
      gameplaySceneManager.AddItemToInventory(AllScenesData.GetItem(item));
   }
   
   
   
   /// <summary>
   /// Payload is a boxed Vector2 for DPADMove and unused for ActionateHintable.
   /// </summary>
   private void ManageInput(UserInputManager.UserAction action, object payload)
   {
         if (action == UserInputManager.UserAction.DPADMove)
         {
            var input = (Vector2) payload;
            if (input.sqrMagnitude > 0)
            {
               INavItem nextItem = null;
               // Horizontal input is checked first, so a diagonal like (1,1) counts as Right.
               if (input.x > 0) {
                  nextItem = currentOption.Move(NavMovement.Right);
               }
               else
               {
                  if (input.x < 0)
                  {
                     nextItem = currentOption.Move(NavMovement.Left);
                  }
                  else
                  {
                     if (input.y > 0) {
                        nextItem = currentOption.Move(NavMovement.Up);
                        // The scroll step uses the button being left, before the highlight moves;
                        // with 5 scene buttons each step is 1/4, or 0.25 of the scroll range.
                        if (currentOption.GetGameObject().name.Contains("SCENE:"))
                        {
	                        ScenesScroll.verticalNormalizedPosition += (1 / (float)(ScenesButtons.Count-1));
                        }
                        if (currentOption.GetGameObject().name.Contains("ITEM:"))
                        {
	                        itemsScroll.verticalNormalizedPosition += (1 / (float)(ItemsButtons.Count-1));
                        }
                     }
                     else
                     {
                        if (input.y < 0)
                        {
                           nextItem = currentOption.Move(NavMovement.Down);
                           if (currentOption.GetGameObject().name.Contains("SCENE:"))
                           {
	                           ScenesScroll.verticalNormalizedPosition -= (1 / (float)(ScenesButtons.Count-1));
                           }
                           if (currentOption.GetGameObject().name.Contains("ITEM:"))
                           {
	                           itemsScroll.verticalNormalizedPosition -= (1 / (float)(ItemsButtons.Count-1));
                           }
                        }
                     }
                  }
               }

               // A missing neighbour returns null, so the highlight only changes when Move found a
               // target.
               if (nextItem != null)
               {
                  currentOption.EnableHighlight(false);
                  currentOption = nextItem;
                  currentOption.EnableHighlight(true);
               }
               
            }
         }
         else
         {
            if (action == UserInputManager.UserAction.ActionateHintable)
            {
               // Activating button1 opens the scene column and moves the highlight to its first
               // entry.
               if (currentOption.GetGameObject() == button1.gameObject)
               {
                  print("activando el scroll");
                  
                  

                  try
                  {
	                  ScenesScroll.gameObject.SetActive(true);
                  }
						catch{}
                  try
                  {
	                  containerScenes.gameObject.SetActive(true);
                  }
						catch{}
                  
                  currentOption.EnableHighlight(false);
                  currentOption = ScenesButtons[0];
                  // A normalized position of 1 puts the scroll view at the top, matching the first
                  // entry.
                  ScenesScroll.verticalNormalizedPosition = 1;
                  currentOption.EnableHighlight(true);
                 
               }
               else
               {
                  if (currentOption.GetGameObject() == button2.gameObject)
                  {
                     // button1's label holds the last picked scene name, so that label is what
                     // gets loaded.
                     GoToScene(button1.Text.text);
                  }
                  else
                  {
                     // Picking a scene entry closes the list, copies its label onto button1 and
                     // sends the highlight back there.
                     if (currentOption.GetGameObject().name.Contains("SCENE:"))
                     {
	                     
	                     
	                     try
	                     {
		                     ScenesScroll.gameObject.SetActive(false);
	                     }
							catch{}
	                     try
	                     {
		                     containerScenes.gameObject.SetActive(false);
	                     }
							catch{}
                        
                        
	                     currentOption.EnableHighlight(false);
	                     button1.Text.text = currentOption.GetGameObject().GetComponent<MenuItemButton>().Text.text;
	                     currentOption = button1;
	                     currentOption.EnableHighlight(true);
                     }
                     else
                     {
                        // Same flow as button1, but for the item column.
                        if (currentOption.GetGameObject() == button3.gameObject)
                        {
	                        
	                        
	                        try
	                        {
		                        itemsScroll.gameObject.SetActive(true);
	                        }
							catch{}
	                        try
	                        {
		                        containerItems.gameObject.SetActive(true);
	                        }
							catch{}
                           
                           
	                        currentOption.EnableHighlight(false);
	                        currentOption = ItemsButtons[0];
	                        itemsScroll.verticalNormalizedPosition = 1;
	                        currentOption.EnableHighlight(true);
	                        
                           
                        }
                        else
                        {
                           if (currentOption.GetGameObject() == button4.gameObject)
                           {
                              // Adds the item whose ID was last copied onto button3's label.
                              AddItem(button3.Text.text);
                           }
                           else
                           {
                              // Picking an item entry closes the list and stores its ID as
                              // button3's label.
                              if (currentOption.GetGameObject().name.Contains("ITEM:"))
                              {
	                              
	                              try
	                              {
		                              itemsScroll.gameObject.SetActive(false);
	                              }
										catch{}
	                              try
	                              {
		                              containerItems.gameObject.SetActive(false);
	                              }
										catch{}
                                 
	                              currentOption.EnableHighlight(false);
	                              button3.Text.text = currentOption.GetGameObject().GetComponent<MenuItemButton>().Text.text;
	                              currentOption = button3;
	                              currentOption.EnableHighlight(true);
                                 
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
   }


}
