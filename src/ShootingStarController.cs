/*
 * Spawns clickable shooting stars during an event. The constructor clears the player's last-catch
 * time. Only while IsDuringPrideCampaign is true does it set isEvent and instantiate the two
 * rainbow prefabs. ShootingStarUpdate must be called every frame; while isEvent holds and nothing
 * was caught today, it calls GenerateShootingStar every three seconds. Each star starts above the
 * top edge and is aimed below the bottom edge on the opposite half of the screen.
 * ShootingStarObject then moves it and records a catch, which halts spawning until the next
 * calendar day.
 */
using UnityEngine;
using System;

public class ShootingStarController
{
    private const float StarUpdateTimeConst = 3;

    private bool isEvent;

    private int startPoint;
    private int endPoint;

    private GameObject shootingStar;
    private float starUpdateTime;
    private Vector3 endPosition;

    public ShootingStarController()
    {
        starUpdateTime = 0;

        // Setting DateTime.MinValue makes the date check in ShootingStarUpdate pass on the first
        // day, even if a star was caught earlier today.
        Singleton<Player>.Instance._playerData.LastGetShootingStar = DateTime.MinValue;

        if (Singleton<GlobalDefine>.Instance.IsDuringPrideCampaign())
        {
            isEvent = true;
            GameObject.Instantiate(Singleton<GlobalDefine>.Instance.EventRainbowPrefab);
            GameObject.Instantiate(Singleton<GlobalDefine>.Instance.EventRainbowFlagPrefab);
        }
    }

    public void ShootingStarUpdate()
    {
        // Only the dates are compared, so a catch at any time today blocks spawning until
        // midnight. A catch at 23:59 allows stars again one minute later. While blocked, the timer
        // does not advance.
        if (DateTime.Compare(DateTime.Now.Date, Singleton<Player>.Instance._playerData.LastGetShootingStar.Date) > 0 && isEvent)
        {
            starUpdateTime += Time.deltaTime;
            if (starUpdateTime >= StarUpdateTimeConst)
            {
                GenerateShootingStar();
                // Resetting to zero drops any overshoot, so the next star comes a full three
                // seconds later.
                starUpdateTime = 0;
            }
        }
    }

    public void GenerateShootingStar()
    {
        startPoint = UnityEngine.Random.Range(0, Camera.main.pixelWidth);

        // Starts in the band between two sevenths of the width and the middle are pushed a third
        // of the width outward, on either side. With a 700-pixel width the bounds are 200, 350 and
        // 500 and the shift is 233. So 300 becomes 67, 400 becomes 633, and exactly 350 stays.
        if (startPoint > Camera.main.pixelWidth * 2/7 && startPoint < Camera.main.pixelWidth / 2)
        {
            startPoint -= Camera.main.pixelWidth / 3;
        }
        else if (startPoint < Camera.main.pixelWidth * 5/7 && startPoint > Camera.main.pixelWidth / 2)
        {
            startPoint += Camera.main.pixelWidth / 3;
        }

        endPoint = 0;
        // The end point is drawn from the other half of the screen, so every star travels across
        // the centre line.
        if (startPoint <= Camera.main.pixelWidth / 2)
        {
            endPoint = UnityEngine.Random.Range(Camera.main.pixelWidth / 2 , Camera.main.pixelWidth);
        }
        else
        {
            endPoint = UnityEngine.Random.Range(0, Camera.main.pixelWidth / 2);
        }

        // Screen y of 50 pixels above the top and -100 below the bottom keeps both ends of the
        // path off-screen.
        Vector3 startWorldPoint = Camera.main.ScreenToWorldPoint(new Vector3(startPoint, Camera.main.pixelHeight + 50));

        Vector3 endWorldPoint = Camera.main.ScreenToWorldPoint(new Vector3(endPoint, -100));

        // The int overloads of Range are used, so the upper bound is excluded: speed is 5 to 19
        // and angle is 1 or 2.
        float angle = UnityEngine.Random.Range(1, 3);
        float speed = UnityEngine.Random.Range(5, 20);

        shootingStar = GameObject.Instantiate(Singleton<GlobalDefine>.Instance.shootingStarPrefab);
        shootingStar.transform.position = new Vector3(startWorldPoint.x, startWorldPoint.y, -100);
        endPosition = new Vector3(endWorldPoint.x, endWorldPoint.y, -100);

        int angleOrientation = 1;
        Vector2 heading = new Vector2(-1, -0.9f);

        // The default heading points down-left; a star starting on the left half is mirrored and
        // given the down-right heading instead.
        if (startPoint <= Camera.main.pixelWidth / 2)
        {
            shootingStar.GetComponent<SpriteRenderer>().flipX = true;
            heading = new Vector2(1, -0.9f);

            angleOrientation = -1;
        }

        Vector2 direction = new Vector2(endWorldPoint.x - startWorldPoint.x, endWorldPoint.y - startWorldPoint.y);
        // Vector2.Angle is unsigned, so angleOrientation supplies the sign of the rotation for
        // each side.
        shootingStar.transform.Rotate(0, 0, Vector2.Angle(heading, direction) * angleOrientation);

        // Speed is in world units per second, because ShootingStarObject multiplies it by
        // Time.deltaTime.
        shootingStar.GetComponent<ShootingStarObject>().Init(speed, endPosition);
    }
}
