/*
 * Keeps a UI blob shadow under the batsman: every frame it scales the shadow's width with the
 * renderer's current width and centres it horizontally beneath the renderer, at a height fixed
 * once in Start.
 */
using UnityEngine;

public class Batsman : MonoBehaviour
{
  Renderer rend;
  float yPos;
  public UnityEngine.UI.Image blobShadow;

  float defaultWidth;
  float defaultWidthOfBlob;

  // Use this for initialization
  void Start()
  {
    rend = GetComponent<Renderer>();
    // The shadow height is taken once, 0.2 units below the tuppaLine image, and is never updated.
    yPos = BallManager.instance.tuppaLine.rectTransform.position.y - 0.2f;
    defaultWidth = Mathf.Abs(rend.bounds.max.x - rend.bounds.min.x);
    defaultWidthOfBlob = blobShadow.rectTransform.rect.width;
  }

  void OnDrawGizmosSelected()
  {
    // Fetches the renderer here as well, because the editor can draw gizmos before Start has run.
    if (rend == null) rend = GetComponent<Renderer>();
    Vector3 center = rend.bounds.center;
    float radius = rend.bounds.extents.magnitude;

    Gizmos.color = Color.white;
    Gizmos.DrawWireSphere(center, radius);
  }

  // Update is called once per frame
  void Update()
  {
    //blob shadow follow code
    float playerWidth = Mathf.Abs(rend.bounds.max.x - rend.bounds.min.x);
    // The scale follows the width ratio times 0.8: if the bounds grow from 2 to 3 units wide, the
    // shadow's x scale becomes 1.2.
    float newScale = playerWidth / defaultWidth * 0.8f;
    blobShadow.rectTransform.localScale = new Vector3(newScale,blobShadow.rectTransform.localScale.y,blobShadow.rectTransform.localScale.z);
    blobShadow.rectTransform.position = new Vector3(rend.bounds.center.x, yPos, blobShadow.rectTransform.position.z);
  }

}
