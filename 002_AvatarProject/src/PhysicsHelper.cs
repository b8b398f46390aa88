/*
 * Predicts where a thrown object lands by stepping its motion and raycasting each step, and can
 * draw the path into a LineRenderer. The path buffer is static and cleared on each call.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public static class PhysicsHelper
{
    static List<Vector3> posArray = new List<Vector3>();
    
    static bool CheckCollide(Vector3 startPos,Vector3 targetPos,out Vector3 hitPos)
    {
        var layerNoCrash = LayerMask.NameToLayer("NoCrash");
        // The mask excludes the NoCrash layer and layer 2, which is Unity's built-in Ignore
        // Raycast layer.
        var layerMask = -1 & ~((1 <<layerNoCrash) | (1 << 2));
        var castDirection = targetPos - startPos;
        RaycastHit hit;
        // The ray length equals the step length, so only hits inside this segment count.
        if (Physics.Raycast(startPos, castDirection.normalized, out hit, castDirection.magnitude, layerMask))
        {
            hitPos = hit.point;
            return true;
        }

        hitPos = targetPos;
        return false;
        
    }
    
    public static Vector3 GetThrowingPoint(Vector3 starPosition, Vector3 velocity , Vector3 accVelocity, float fUpdateTickDuration, LineRenderer lineRenderer)
    {   
        posArray.Clear();
        var updateCount = 100;
        var currentPos = starPosition;
        while (updateCount>0)
        {
            // Position moves with the current velocity before acceleration is applied. For
            // example, start (0,0,0), velocity (10,0,0), acceleration (0,-10,0) and tick 0.1 give
            // (1,0,0), then (2,-0.1,0).
            var nextPos = currentPos + velocity * fUpdateTickDuration;
            
            //check collider
            if (CheckCollide(currentPos, nextPos,out nextPos))
            {
                currentPos = nextPos;
                posArray.Add(currentPos);
                break;
            }
            velocity = velocity + accVelocity * fUpdateTickDuration;
            currentPos = nextPos;
            posArray.Add(currentPos);
            updateCount -= 1;
        }

        if (lineRenderer != null)
        {
            lineRenderer.positionCount = posArray.Count;
            lineRenderer.SetPositions(posArray.ToArray());
        }

        // The result is the hit point, or the position after 100 unobstructed steps. The start
        // point is not part of the drawn line.
        return currentPos;
    }
}
