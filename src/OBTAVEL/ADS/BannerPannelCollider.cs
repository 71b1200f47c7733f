/*
 * Sizes a BoxCollider2D to cover the ad banner in world units, moves the object to the banner's
 * screen anchor, and offsets the box so it extends inward from that anchor. Awake must cache the
 * collider and camera before BannerListener's first update call arrives.
 */
using UnityEngine;
using OBTAVEL.ADS;

namespace OBTAVEL.ADS
{
	[RequireComponent(typeof(BoxCollider2D))]
	[AddComponentMenu("Physics 2D/Banner Collider 2D", 100)]
	public class BannerPannelCollider : BannerListener
	{
		BoxCollider2D collider2d;
		Camera mainCamera;

		public float margin = 0.2f;

        private void Awake()
        {
            collider2d = GetComponent<BoxCollider2D>();
            mainCamera = Camera.main;
            if (!mainCamera)
            {
                mainCamera = FindObjectOfType<Camera>();
            }
        }

        protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
        {
            if (collider2d != null)
            {
                Vector2 world_size = Vector2.zero;
                Vector2 world_center = Vector2.zero;
                if (mainCamera)
                {
                    // The banner's size corner and the screen origin both go through the same
                    // camera, so taking their difference cancels the camera's position.
                    Vector2 size_corner = mainCamera.ScreenToWorldPoint(sz);
                    Vector2 world_origin = mainCamera.ScreenToWorldPoint(Vector2.zero);

                    world_size = size_corner - world_origin;

                    world_center = new Vector2(Screen.width * anchor.x, Screen.height * anchor.y);
                    world_center = mainCamera.ScreenToWorldPoint(world_center);
                }
                var new_offset = world_size * 0.5f;
                // Both axes grow by a fraction of the height: with height 1 and margin 0.2, width
                // and height each gain 0.2.
                world_size.x += world_size.y * margin;
                world_size.y += world_size.y * margin;

                collider2d.size = world_size;

                // This turns an anchor of 0 into a factor of +1, 0.5 into 0 and 1 into -1, so the
                // offset points inward. A top-center anchor (0.5, 1) gives an offset of (0, -h/2),
                // where h is the height before the margin was added.
                anchor *= -2f;
                new_offset.x *= (anchor.x + 1);
                new_offset.y *= (anchor.y + 1);
                collider2d.offset = new_offset;

                transform.position = world_center;
            }
        }
    }
    }
