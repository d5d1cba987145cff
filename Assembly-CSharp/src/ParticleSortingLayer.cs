/*
 * On start, sets the sorting order of this object's particle system renderer to order, and does
 * nothing if either one is missing.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour
{
  #region Fields
  public int order = 1;
  #endregion


  #region Private Methods
  void Start()
  {
    ParticleSystem particle = this.gameObject.GetComponent<ParticleSystem>();
    if(particle != null)
    {
      if(particle.GetComponent<Renderer>() != null)
      {
        particle.GetComponent<Renderer>().sortingOrder = order;
      }
    }
  }
  #endregion
}
