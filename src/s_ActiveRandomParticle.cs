/*
 * Holds an Inspector-assigned array of particle GameObjects, plus a random-number field and an
 * integer list.
 */
using UnityEngine;
using System.Collections.Generic;

public class s_ActiveRandomParticle : MonoBehaviour 
{
public GameObject[] ParticleObject;

private int RandomNumber;

private List<int> flower;

void OnEnable()
{
   for(int i=0;i<ParticleObject.Length;i++)
   { 

    }
 
}

void ActiveParticle()
{

}
 
  

}
