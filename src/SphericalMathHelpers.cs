/*
 * Converts between Cartesian vectors and spherical coordinates packed into a Vector3 as (radius,
 * azimuth, elevation) in radians, with Y as up. Azimuth is measured in the XZ plane from +X toward
 * +Z, and elevation up from that plane.
 */
using UnityEngine;

public static class SphericalMathHelpers
{
    public static Vector3 SphericalToCartesian(Vector3 sphericalCoord) {
        return SphericalToCartesian(sphericalCoord.x, sphericalCoord.y, sphericalCoord.z);
    }
    
    public static Vector3 SphericalToCartesian(float radius,float azimuth,float elevation)
    {
        float outX;
        float outY;
        float outZ;
  
        float a = radius * Mathf.Cos(elevation);
  
        outX = a * Mathf.Cos(azimuth);
        outY = radius * Mathf.Sin(elevation);
        outZ = a * Mathf.Sin(azimuth);

        return new Vector3(outX, outY, outZ);
    }
  
    public static Vector3 CartesianToSpherical(Vector3 cartCoords)
    {
        // Replacing x = 0 with Epsilon avoids dividing by zero, giving an azimuth of about ±π/2
        // depending on the sign of z.
        if (cartCoords.x == 0)
            cartCoords.x = Mathf.Epsilon;
  
        float outRadius = Mathf.Sqrt	((cartCoords.x*cartCoords.x)
                                         +(cartCoords.y*cartCoords.y)
                                         +(cartCoords.z*cartCoords.z));
  
        float outAzimuth = Mathf.Atan(cartCoords.z/cartCoords.x);
  
        // Atan returns only -π/2..π/2, so π is added when x is negative. For example, (-1, 0, 0)
        // gives atan(0) = 0, plus π; results therefore lie in (-π/2, 3π/2).
        if (cartCoords.x < 0)
            outAzimuth += Mathf.PI;
  
        // A zero vector gives radius 0 and so 0/0, which makes the elevation NaN.
        float outElevation = Mathf.Asin(cartCoords.y/outRadius);
  
        return new Vector3(outRadius, outAzimuth, outElevation);
    }
}
