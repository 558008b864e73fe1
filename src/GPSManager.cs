/*
 * Reads the device position once through Unity's location service, keeps it on the shared instance
 * and sends it to the server; GetDistanceWithMine measures from that stored position. StartGPS is
 * a coroutine, so it runs only when started with StartCoroutine. Until a reading succeeds,
 * latitude and longitude stay 0 and isGetLBS stays false.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The player's position for the distance shown in the social lists: StartGPS reads the device
/// position once and tells the server (LBS_REQ [float: latitude] [float: longitude]).
/// </summary>
public class GPSManager
{
    private static GPSManager instance;

    public static GPSManager getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new GPSManager();
            }
            return instance;
        }
    }

    public bool isGetLBS;
    public float latitude;
    public float longitude;

    private const int WaitSeconds = 20;
    private const double EarthRadiusKm = 6378.137;

    public IEnumerator StartGPS()
    {
        if (!Input.location.isEnabledByUser)
        {
            yield break;
        }

        Input.location.Start();
        int wait = WaitSeconds;
        // Polls once a second for at most WaitSeconds while the service initializes. On a timeout
        // or failure, nothing is stored or sent.
        while (Input.location.status == LocationServiceStatus.Initializing && wait > 0)
        {
            yield return new WaitForSeconds(1);
            --wait;
        }

        if (Input.location.status == LocationServiceStatus.Running)
        {
            latitude = Input.location.lastData.latitude;
            longitude = Input.location.lastData.longitude;
            isGetLBS = true;
            Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.LBS_REQ, latitude, longitude);
        }
        // The service is stopped after this single attempt, whether it succeeded or not.
        Input.location.Stop();
    }

    private static double Radian(double degree)
    {
        return degree * Math.PI / 180.0;
    }

    /// <summary>The great-circle distance in kilometres from the player's position.</summary>
    public double GetDistanceWithMine(float lat, float lon)
    {
        double radLat1 = Radian(latitude);
        double radLat2 = Radian(lat);
        double a = radLat1 - radLat2;
        double b = Radian(longitude) - Radian(lon);
        // Haversine formula: s is the central angle in radians. For example, points one degree of
        // latitude apart give s ≈ 0.017453, which is about 111.3 km.
        double s = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
        return s * EarthRadiusKm;
    }
}
