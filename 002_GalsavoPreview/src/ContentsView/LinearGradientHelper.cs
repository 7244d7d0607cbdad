/*
 * Computes start and end points for a linear gradient brush, relative to the control's size. Both
 * methods find the point on the line through (x,0) and (0,y) that lies closest to the chosen
 * corner and take it as the start. They then set the end r1+r2 further from the corner
 * (ComputePoints) or r1+r2 back toward it (ComputePointsFromTop).
 */
using System;
using System.Windows;

namespace Galsavo.Preview.ContentsView
{
	/// <summary>
	/// 線形グラデーションブラシの角度からグラデーションの番地を計算しています。
	/// </summary>
	internal static class LinearGradientHelper
	{
		/// <summary>
		/// The intersection works out to (x·y²/(x²+y²), x²·y/(x²+y²)). Example: x 3, y 4 gives
		/// start (1.92, 2.88) at distance 2.4; r1+r2 = 1.2 moves it half again outward, to end
		/// (2.88, 4.32).
		/// </summary>
		public static void ComputePoints(double controlWidth, double controlHeight,
			double x, double y, double r1, double r2, CornerOrigin fromCorner,
			out Point startPoint, out Point endPoint)
		{
			double slopeX = x;
			double slopeY = -slopeX / y;

			double perpendicularSlopeY = -slopeY;

			double intersectionX = slopeX / (1 - slopeY * perpendicularSlopeY);
			double intersectionY = perpendicularSlopeY * intersectionX;
			double intersectLength = Math.Sqrt(intersectionX * intersectionX + intersectionY * intersectionY);

			double endX = intersectionX * (r1 + r2) / intersectLength + intersectionX;
			double endY = intersectionY * (r1 + r2) / intersectLength + intersectionY;

			// Mirrors both points into the named corner; any other value leaves them measured from
			// the top left.
			switch (fromCorner)
			{
				case CornerOrigin.TopRight: // flip x
					intersectionX = controlWidth - intersectionX;
					endX = controlWidth - endX;
					break;
				case CornerOrigin.BottomLeft: // flip y
					intersectionY = controlHeight - intersectionY;
					endY = controlHeight - endY;
					break;
				case CornerOrigin.BottomRight: // flip both
					intersectionX = controlWidth - intersectionX;
					endX = controlWidth - endX;
					intersectionY = controlHeight - intersectionY;
					endY = controlHeight - endY;
					break;
				default:
					break;
			}

			// Dividing by the size makes the points fractions of the control, e.g. 1.92 / 192 =
			// 0.01.
			startPoint = new Point(intersectionX / controlWidth, intersectionY / controlHeight);
			endPoint = new Point(endX / controlWidth, endY / controlHeight);
		}


		/// <summary>
		/// Same as ComputePoints, except the end moves toward the corner: the earlier example ends
		/// at (0.96, 1.44).
		/// </summary>
		public static void ComputePointsFromTop(double controlWidth, double controlHeight,
			double x, double y, double r1, double r2, CornerOrigin fromCorner,
			out Point startPoint, out Point endPoint)
		{
			double slopeX = x;
			double slopeY = -slopeX / y;

			double perpendicularSlopeY = -slopeY;

			double intersectionX = slopeX / (1 - slopeY * perpendicularSlopeY);
			double intersectionY = perpendicularSlopeY * intersectionX;
			double intersectLength = Math.Sqrt(intersectionX * intersectionX + intersectionY * intersectionY);

			double endX = intersectionX - intersectionX * (r1 + r2) / intersectLength;
			double endY = intersectionY - intersectionY * (r1 + r2) / intersectLength;

			switch (fromCorner)
			{
				case CornerOrigin.TopRight: // flip x
					intersectionX = controlWidth - intersectionX;
					endX = controlWidth - endX;
					break;
				case CornerOrigin.BottomLeft: // flip y
					intersectionY = controlHeight - intersectionY;
					endY = controlHeight - endY;
					break;
				case CornerOrigin.BottomRight: // flip both
					intersectionX = controlWidth - intersectionX;
					endX = controlWidth - endX;
					intersectionY = controlHeight - intersectionY;
					endY = controlHeight - endY;
					break;
				default:
					break;
			}

			startPoint = new Point(intersectionX / controlWidth, intersectionY / controlHeight);
			endPoint = new Point(endX / controlWidth, endY / controlHeight);
		}
	}
}
