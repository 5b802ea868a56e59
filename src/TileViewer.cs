using UnityEngine;

public class Tile : MonoBehaviour
{
  //hard prefab содержит модель уровня и коллайдеры
  public Transform hardPrefab;   //ссылка на "жесткий префаб" - показывается если плитка видна на экране
  private bool _shown = false;   //возвращает отображается ли "жормкий префаб"
  public Vector3 size = new Vector3(1, 1, 0);   //размеры тайла (ширина и высота), используется при определении виден ли тайл на экране
  public Vector3 shift = Vector3.zero;

  public bool shown
  {
    get { return _shown; }
  }

  /// <summary>
  /// Axis-aligned overlap test between the tile box, offset by shift, and the camera half extents.
  /// </summary>
  public bool isVisible(Vector3 center, float halfWidth, float halfHeight)   //возвращает виден ли тайл на экране
  {
    if (Mathf.Abs(center.x - (transform.position.x + shift.x)) > (halfWidth + size.x / 2)) 
    {
      return false;
    }

    if (Mathf.Abs(center.y - (transform.position.y + shift.y)) > (halfHeight + size.y / 2))
    {
      return false;
    }
    
    return true;
  }

  /// <summary>
  /// Repeated calls are ignored, so only one copy of the hard prefab ever exists.
  /// </summary>
  public void show()
  {
    if (_shown) return;

    if (hardPrefab != null)
    {
      Transform hardInstance = Instantiate(hardPrefab);
      hardInstance.parent = transform;
    }

    _shown = true;
  }

  public void hide()
  {
    if (!_shown) return;

    // Destroys every child, not only the spawned prefab.
    foreach (Transform t in transform)
    {
      Destroy(t.gameObject);
    }

    _shown = false;
  }
}

public class TileViewer : MonoBehaviour
{
  public Transform tileContainer;
  public Tile[] tiles;
  /// <summary>
  /// The camera viewport may cut the level at the edges, so the visible area is widened by this
  /// factor.
  /// </summary>
  public float widening = 1;    //чтобы уровень не съедали вьюпорты камеры, расширяем экран на этот множитель

  private Vector3 prevPos;
  private float prevCameraSize;

  // Use this for initialization
  void Start()
  {
      if (GetComponent<Camera>() == null)
      {
          return;
      }

    if (tileContainer != null)
    {
      tiles = tileContainer.GetComponentsInChildren<Tile>();
    }

    checkTiles();

    prevPos = transform.position;
    prevCameraSize = GetComponent<Camera>().orthographicSize;
  }

  // Update is called once per frame
  void Update()
  {
      if (tiles == null)
      {
          return;
      }

      if (GetComponent<Camera>() == null)
      {
          return;
      }

    // The tiles are rechecked only when the camera moves or zooms.
    if (prevPos == transform.position && prevCameraSize == GetComponent<Camera>().orthographicSize) return;
    checkTiles();

      prevPos = transform.position;
      prevCameraSize = GetComponent<Camera>().orthographicSize;
  }

  private void checkTiles()
  {
    // Converts the half height into a half width using the pixel aspect. For example, a size of 5
    // at 1920x1080 gives 5 / 1080 * 1920 = 8.89.
    float halfWidth = GetComponent<Camera>().orthographicSize / GetComponent<Camera>().pixelHeight * GetComponent<Camera>().pixelWidth;
    float halfHeight = GetComponent<Camera>().orthographicSize;

    halfWidth *= widening;
    halfHeight *= widening;
    
    foreach (Tile tile in tiles)
    {
      if (tile.isVisible(transform.position, halfWidth, halfHeight))
      {
        tile.show();
      }
      else
      {
        tile.hide();
      }
    }
  }
}
