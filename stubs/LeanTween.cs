// Stand-in for the LeanTween plug-in: moveX moves an object's x to a value over a time, frame by
// frame, from a hidden ticking object as the plug-in does.
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    class Move
    {
        public Transform target;
        public float from, to, time, elapsed;
    }

    static List<Move> moves = new List<Move>();
    static LeanTween ticker;

    public static void moveX(GameObject gameObject, float to, float time)
    {
        if (ticker == null) ticker = new GameObject("~LeanTween").AddComponent<LeanTween>();
        moves.Add(new Move { target = gameObject.transform, from = gameObject.transform.position.x, to = to, time = time });
    }

    void Update()
    {
        foreach (Move move in moves.ToArray())
        {
            move.elapsed += Time.deltaTime;
            float done = Mathf.Clamp(move.elapsed / move.time, 0, 1);
            Vector3 p = move.target.position;
            p.x = move.from + (move.to - move.from) * done;
            move.target.position = p;
            if (done >= 1) moves.Remove(move);
        }
    }
}
