/*
 * Slides the parent object over a block and then starts the surprise effect. Game input on the
 * GamePlay two levels up stays disabled until shortly before the parent is destroyed.
 */
using UnityEngine;
public class s_sciessorPower : MonoBehaviour {

    public  BlockManager b;
    Vector3 positionToMove;
   
	public void StartItweenAnimation() 
    {
        if (b != null)
        {
            GamePlay g = transform.parent.parent.GetComponent<GamePlay>();
            g.DisableGameInput();          

            Vector3 cameraPosition = GameObject.Find("Camera-Gameplay").transform.localPosition;
            // Takes the block's local position minus the camera's and keeps the block's z. The
            // tween then adds 0.56 to x.
            positionToMove = new Vector3(b._Block.transform.localPosition.x-cameraPosition.x, b._Block.transform.localPosition.y-cameraPosition.y, b._Block.transform.localPosition.z);

            iTween.MoveTo(transform.parent.gameObject, iTween.Hash("x", positionToMove.x+0.56f, "y", positionToMove.y, "time", 0.35f, "easeType", iTween.EaseType.linear));
         
        }
    }

    
     public void ActivateParticle() 
     {
        transform.parent.FindChild("surprise balloon").gameObject.SetActive(true);
        
        GamePlay g = transform.parent.parent.GetComponent<GamePlay>();
       
        StartCoroutine(g.endTapToGeneratePowerAnim());

         StartCoroutine(g.tearSurprisePower(b));
        Destroy(transform.parent.gameObject, 1f);
        g.StartCoroutine("playOriginalBgSound");
        // 0.8 s is shorter than the 1 s destroy delay, so x runs and re-enables input before this
        // object is gone.
        Invoke("x", 0.8f);
        
        
     }
     void x()
     {
        GamePlay g = transform.parent.parent.GetComponent<GamePlay>();
        g.EnableGameInput();
     }

}
