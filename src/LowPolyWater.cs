/*
 * Animates a water mesh by moving each vertex up and down on its own cycle.
 */
using UnityEngine;

public class LowPolyWater : MonoBehaviour
{
    public Vector2 range = new Vector2(0.1f, 1);
    public float speed = 1;
    private float[] randomTimes;
    private Mesh mesh;

    // Use this for initialization
    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        int i = 0;
        randomTimes = new float[mesh.vertices.Length];
        while (i < mesh.vertices.Length)
        {
            // Each vertex gets its own random peak height between range.x and range.y, one entry
            // per vertex.
            randomTimes[i] = Random.Range(range.x, range.y);
            i += 1;
        }

    }

    // Update is called once per frame
    void Update()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        // mesh.vertices returns a copy, so the changed array has to be assigned back below.
        Vector3[] vertices = mesh.vertices;
        Vector3[] normals = mesh.normals;
        int i = 0;
        while (i < vertices.Length)
        {
            // The vertex's original y is replaced. PingPong bounces between 0 and the vertex's
            // peak; for a peak of 0.5 at speed 1 and a time of 0.7, y is 0.3.
            vertices[i].y = Mathf.PingPong(Time.time * speed, randomTimes[i]);
            i += 1;
        }
        mesh.vertices = vertices;
    }
}
