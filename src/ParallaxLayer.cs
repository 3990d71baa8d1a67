/*
 * Each Tick scrolls the layer left by interval times speedMultiplier. When the tracked piece falls
 * below the camera's x plus four piece widths, the index advances cyclically and that next piece
 * shifts back by the strip length.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour
{
	public float speedMultiplier;
	
	public Transform[] pieces;
	private int frontPiece;
	
	public static Transform cameraTrans;
	
	public float xDistanceToTranslate = 100;
	
	public float pieceSize = 25;
	
	// Use this for initialization
	void Start ()
	{
		frontPiece = pieces.Length - 1;
			
	}
	
	public void Tick(float interval)
	{	
		transform.Translate(-interval * speedMultiplier, 0, 0);
		
		if(pieces[frontPiece].position.x < cameraTrans.position.x + pieceSize * 4)
		{
			if(frontPiece ==  pieces.Length-1)
			{
				frontPiece = 0;
			}
			else
				frontPiece++;

			pieces[frontPiece].Translate(-pieceSize* pieces.Length, 0, 0, Space.Self);
		}
	}	
}
