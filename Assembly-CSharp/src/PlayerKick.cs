/*
 * Forwards a button click to the game scene as an observer or player kick, for slot index.
 */
using UnityEngine;

public class PlayerKick : MonoBehaviour
{
   // ボタン
   public int index;
   public bool observer;


   public void OnClickButton()
   {
      if (observer){
         Scene_Game.Get().OnClickObserverKick(index);
      }
      else{
         Scene_Game.Get().OnClickPlayerKick(index);
      }
   }
}
