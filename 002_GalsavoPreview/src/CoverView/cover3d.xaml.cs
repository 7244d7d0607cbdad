/*
 * Shows a booklet cover as a 3D model: one cover image is cut into front, spine and back panels,
 * painted on prebuilt meshes and viewed through an animated camera and light. Assigning a non-null
 * ImageStore runs SetImage, which fills the material brushes, and then SetInitialPosition. That
 * second step sizes the spine and page-edge geometry, places the camera for the binding type and
 * scales the model against an A4 page. MoveCameraToLeft and MoveCameraToRight turn camera and
 * light together between 225 and 315 degrees while the book is closed. Many transforms and
 * materials are XAML resources looked up by key and changed in place, so their keys and structure
 * must match this code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using Galsavo.Packaging.Document;
using Galsavo.Preview.Imaging;


namespace Galsavo.Preview.CoverView
{

    public partial class Cover3D : ContentControl, IDisposable
    {
        #region Public Properties

        public BookletImageStore ImageStore
        {
            get { return (BookletImageStore)GetValue(ImageStoreProperty); }
            set { SetValue(ImageStoreProperty, value); }
        }
        /// <summary>
        /// Only a non-null value triggers the rebuild, and SetImage must run before
        /// SetInitialPosition. Setting null, as Refresh and the Unloaded handler do, just clears
        /// the property and leaves the geometry and camera as they were.
        /// </summary>
        public static readonly DependencyProperty ImageStoreProperty = DependencyProperty.Register(
            "ImageStore", typeof(BookletImageStore), typeof(Cover3D),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(ImageStorePropertyChangedCallback)));
        private static void ImageStorePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue != null)
            {
                ((Cover3D)obj).SetImage();
                ((Cover3D)obj).SetInitialPosition();
            }
        }

        /// <summary>
        /// The change callback does no work. MoveCameraToLeft and MoveCameraToRight read this flag
        /// and do nothing while it is true.
        /// </summary>
        public bool IsBookOpen
        {
            get { return (bool)GetValue(IsBookOpenProperty); }
            set { SetValue(IsBookOpenProperty, value); }
        }
        public static readonly DependencyProperty IsBookOpenProperty = DependencyProperty.Register(
            "IsBookOpen", typeof(bool), typeof(Cover3D),
            new FrameworkPropertyMetadata(
                false,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(IsBookOpenPropertyChangedCallback)));
        private static void IsBookOpenPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// True when the camera targets 315 degrees and false at 225. The move methods flip it as
        /// soon as a turn starts rather than when it ends, so a repeated call during the turn is
        /// ignored.
        /// </summary>
        public bool IsRightCoverAngle
        {
            get { return (bool)GetValue(IsRightCoverAngleProperty); }
            set { SetValue(IsRightCoverAngleProperty, value); }
        }
        public static readonly DependencyProperty IsRightCoverAngleProperty = DependencyProperty.Register(
            "IsRightCoverAngle", typeof(bool), typeof(Cover3D),
            new FrameworkPropertyMetadata(
                true,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                new PropertyChangedCallback(IsRightCoverAnglePropertyChangedCallback)));
        private static void IsRightCoverAnglePropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        #endregion  // Public Properties
        /// <summary>
        /// Reference page size. SetInitialPosition divides the booklet's contents size by it to
        /// scale the model, so a page half as wide and half as high gives a scale of 0.5 on both
        /// axes. Its width-to-height ratio, about 0.7071, matches the cover quad's 1.41414 by 2.
        /// </summary>
        private static Size _size_A4 = new Size(793.7007874015749, 1122.5196850393702);


        #region Private Members

        /// <summary>
        /// Last target angle of camera and light in degrees, 225 or 315 after the moves shown here.
        /// AngleAnimeCompleted folds it into the range 0 to 360.
        /// </summary>
        private double _currentCameraAngle;

        private ImageSource _frontCoverImage;

        /// <summary>
        /// Half the spine's thickness in model units. The initial 0.125 matches the edge mesh depth
        /// set in InitMesh, and SetSpineWidth replaces it from the store's proportions.
        /// </summary>
        private double _spine3DWidthHarf = 0.125;
        /// <summary>
        /// The meshes are created once and kept. SetSpineWidth later replaces only the edge
        /// positions.
        /// </summary>
        private MeshGeometry3D _cover1Mesh = new MeshGeometry3D();
        private MeshGeometry3D _cover4Mesh = new MeshGeometry3D();
        private MeshGeometry3D _spineMesh = new MeshGeometry3D();
        private MeshGeometry3D _edgeMesh = new MeshGeometry3D();

        #endregion Private Members


        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because InitMesh assigns geometry to the named model
        /// elements that it creates.
        /// </summary>
        public Cover3D()
        {
            InitializeComponent();
            InitMesh();
            IsBookOpen = false;
        }

        #endregion Constructor


        #region Event Handlers for Window

        /// <summary>
        /// Each time the control becomes visible, the host window's width is raised by one and set
        /// back, leaving the width unchanged at the end.
        /// </summary>
        private void Booklet3D_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null && (bool)e.NewValue)
            {
                var win = Window.GetWindow(this);
                win.Width += 1;
                win.Width -= 1;
            }
        }

        private void Booklet3D_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Releases the images by clearing the same four brushes that SetImage fills, then clears
        /// ImageStore. The material indexes and the resource key must match those used in SetImage.
        /// </summary>
        private void root_Unloaded(object sender, RoutedEventArgs e)
        {

            var frontMaterial = (DiffuseMaterial)((MaterialGroup)_Cover4.Material).Children[1];
            frontMaterial.Brush = null;

            var spineMaterial = (DiffuseMaterial)((MaterialGroup)_SpineCover.Material).Children[1];
            spineMaterial.Brush = null;

            var backMaterial = (DiffuseMaterial)((MaterialGroup)_Cover1.Material).Children[1];
            backMaterial.Brush = null;

            var edgeMaterial = (MaterialGroup)TryFindResource("Material_Edge");
            var edgeDiffuse = (DiffuseMaterial)edgeMaterial.Children[1];
            edgeDiffuse.Brush = null;

            ImageStore = null;
        }

        #endregion  // Event Handlers for WIndow


        #region Public Method

        /// <summary>
        /// Only clears ImageStore. Because the change callback ignores null, the model keeps its
        /// current brushes and camera.
        /// </summary>
        public void Refresh()
        {
            ImageStore = null;
        }

        #endregion  // Public Method


        #region Private Method

        /// <summary>
        /// Builds the cover, spine and edge geometry in model units. A cover spans x from -0.70707
        /// to 0.70707 and y from -1 to 1. The three quads share one triangle index collection.
        /// </summary>
        private void InitMesh()
        {
            var triangleIndices = new Int32Collection(36);
            // Each quad is made of two triangles, 0-1-2 and 2-3-0.
            triangleIndices.Add(0);
            triangleIndices.Add(1);
            triangleIndices.Add(2);
            triangleIndices.Add(2);
            triangleIndices.Add(3);
            triangleIndices.Add(0);

            var cover1TextureCoordinates = new PointCollection(4);
            // The winding 0-1-2 runs clockwise as seen from +Z, so the face points toward -Z. Seen
            // from that side, vertex 0 gets image point (1,1) and vertex 2 gets (0,0), so the
            // image appears unmirrored.
            cover1TextureCoordinates.Add(new Point(1, 1));
            cover1TextureCoordinates.Add(new Point(1, 0));
            cover1TextureCoordinates.Add(new Point(0, 0));
            cover1TextureCoordinates.Add(new Point(0, 1));

            var cover4TextureCoordinates = new PointCollection(4);
            cover4TextureCoordinates.Add(new Point(1, 1));
            cover4TextureCoordinates.Add(new Point(1, 0));
            cover4TextureCoordinates.Add(new Point(0, 0));
            cover4TextureCoordinates.Add(new Point(0, 1));

            var spineTextureCoordinates = new PointCollection(4);
            spineTextureCoordinates.Add(new Point(1, 1));
            spineTextureCoordinates.Add(new Point(1, 0));
            spineTextureCoordinates.Add(new Point(0, 0));
            spineTextureCoordinates.Add(new Point(0, 1));

            var px = 0;
            var positions = new Point3DCollection()
                                {
                                    new Point3D(-0.707070, -1, px),   //0
                                    new Point3D(-0.707070, 1, px),  //1
                                    new Point3D(0.707070, 1, px),   //2
                                    new Point3D(0.707070, -1, px),  //3
                                 };

            {
                var positions1 = new Point3DCollection();
                positions1.Add(new Point3D(-0.707070, -1, px));   //0
                positions1.Add(new Point3D(0.707070, -1, px));  //1
                positions1.Add(new Point3D(0.707070, 1, px));   //2
                positions1.Add(new Point3D(-0.707070, 1, px));  //3

                _cover1Mesh.TriangleIndices = triangleIndices;
                _cover1Mesh.TextureCoordinates = cover1TextureCoordinates;
                _cover1Mesh.Positions = positions;

                _cover4Mesh.TriangleIndices = triangleIndices;
                _cover4Mesh.TextureCoordinates = cover4TextureCoordinates;
                _cover4Mesh.Positions = positions;

                _spineMesh.TriangleIndices = triangleIndices;
                _spineMesh.TextureCoordinates = spineTextureCoordinates;
                _spineMesh.Positions = new Point3DCollection()
                                           {
                                               new Point3D(-0.707070, -1, 0),   //0
                                               new Point3D(-0.707070, 1, 0),  //1
                                               new Point3D(0.707070, 1, 0),   //2
                                               new Point3D(0.707070, -1, 0),  //3
                                           };

                _Cover1.Geometry = _cover1Mesh;
                _Cover4.Geometry = _cover1Mesh;
                _SpineCover.Geometry = _spineMesh;
            }
            // The edge mesh is an open box. Eight triangles cover its four sides (x = -0.7, y = 1,
            // x = 0.7, y = -1) between z = -0.125 and 0, and neither z end has a face.
            var edgeTriangleIndices = new Int32Collection(24);
            edgeTriangleIndices.Add(0);
            edgeTriangleIndices.Add(4);
            edgeTriangleIndices.Add(7);
            edgeTriangleIndices.Add(7);
            edgeTriangleIndices.Add(1);
            edgeTriangleIndices.Add(0);
            edgeTriangleIndices.Add(7);
            edgeTriangleIndices.Add(6);
            edgeTriangleIndices.Add(1);
            edgeTriangleIndices.Add(1);
            edgeTriangleIndices.Add(6);
            edgeTriangleIndices.Add(2);
            edgeTriangleIndices.Add(2);
            edgeTriangleIndices.Add(6);
            edgeTriangleIndices.Add(3);
            edgeTriangleIndices.Add(3);
            edgeTriangleIndices.Add(6);
            edgeTriangleIndices.Add(5);
            edgeTriangleIndices.Add(5);
            edgeTriangleIndices.Add(4);
            edgeTriangleIndices.Add(0);
            edgeTriangleIndices.Add(0);
            edgeTriangleIndices.Add(3);
            edgeTriangleIndices.Add(5);

            var edgeTextureCoordinates = new PointCollection(7);
            edgeTextureCoordinates.Add(new Point(0, 1));
            edgeTextureCoordinates.Add(new Point(0, 0));
            edgeTextureCoordinates.Add(new Point(0, 1));
            edgeTextureCoordinates.Add(new Point(0, 0));
            edgeTextureCoordinates.Add(new Point(1, 1));
            edgeTextureCoordinates.Add(new Point(1, 0));
            edgeTextureCoordinates.Add(new Point(1, 1));
            edgeTextureCoordinates.Add(new Point(1, 0));

            var edgeWitdh = 0.7;
            var edgePositions = new Point3DCollection()
                                    {
                                        new Point3D(-edgeWitdh, -1, -0.125),   //0
                                        new Point3D(-edgeWitdh, 1, -0.125),  //1
                                        new Point3D(edgeWitdh, 1, -0.125),   //2
                                        new Point3D(edgeWitdh, -1, -0.125),  //3
                                        new Point3D(-edgeWitdh, -1, 0),   //4
                                        new Point3D(edgeWitdh, -1, 0),  //5
                                        new Point3D(edgeWitdh, 1, 0),   //6
                                        new Point3D(-edgeWitdh, 1, 0),  //7
                                     };

            _edgeMesh.TriangleIndices = edgeTriangleIndices;
            _edgeMesh.TextureCoordinates = edgeTextureCoordinates;
            _edgeMesh.Positions = edgePositions;

            // Both edges share one mesh, so the positions assigned by SetSpineWidth change both at
            // once.
            _LeftEdge.Geometry = _edgeMesh;
            _RightEdge.Geometry = _edgeMesh;

        }

        /// <summary>
        /// Cuts one cover image into three panels by giving each brush a relative Viewbox, taken
        /// along the image width, or along its height for top binding. With a cover width of 1000,
        /// a contents width of 480 and a spine width of 40, p1x is 0.48 and p2x is 0.52. _Cover4
        /// then shows 0 to 0.48, the spine 0.48 to 0.52 and _Cover1 0.52 to 1.
        /// </summary>
        private void SetImage()
        {
            var coverSize = ImageStore.CoverSize;
            var contentsSize = ImageStore.ContentsSize;
            var binding = ImageStore.Binding;
            var spineWidth = ImageStore.SpineWidth;

            double p0x = 0;
            double p1x = 0;
            double p2x = 0;
            double p3x = 1;

            var coverBackImageViewbort = Rect.Empty;
            var spineImageViewport = Rect.Empty;
            var coverFrontImageViewport = Rect.Empty;

            RotateTransform transform = null;

            if (binding != BindingType.Top)
            {
                p1x = contentsSize.Width / coverSize.Width;
                p2x = (contentsSize.Width + spineWidth) / coverSize.Width;
                coverFrontImageViewport = new Rect(new Point(p0x, 0), new Point(p1x, 1));
                spineImageViewport = new Rect(new Point(p1x, 0), new Point(p2x, 1));
                coverBackImageViewbort = new Rect(new Point(p2x, 0), new Point(p3x, 1));
            }
            else
            {
                p1x = contentsSize.Height / coverSize.Height;
                p2x = (contentsSize.Height + spineWidth) / coverSize.Height;
                coverFrontImageViewport = new Rect(new Point(0, p0x), new Point(1, p1x));
                spineImageViewport = new Rect(new Point(0, p1x), new Point(1, p2x));
                coverBackImageViewbort = new Rect(new Point(0, p2x), new Point(1, p3x));

                // For top binding the panels are stacked vertically in the image, so each brush is
                // turned -90 degrees about its center. The frozen transform is shared by all three
                // brushes.
                transform = new RotateTransform(-90, 0.5, 0.5);
                transform.Freeze();
            }

            // The cached image is reused when present. Otherwise it is loaded from its path and
            // stored back in the cache info, so later calls skip the load.
            var fs = ImageStore.CoverFrontCacheInfo.ImageSource;
            if (fs != null)
            {
                _frontCoverImage = fs;
            }
            else
            {
                fs = BitmapInfoHelper.CreateImage(ImageStore.CoverFrontCacheInfo.ImagePath, false);
                ImageStore.CoverFrontCacheInfo.ImageSource = fs;
                _frontCoverImage = fs;
            }

            // Index 1 of each material group must be the DiffuseMaterial that carries the image.
            var frontMaterial = (DiffuseMaterial)((MaterialGroup)_Cover4.Material).Children[1];

            frontMaterial.Brush = new ImageBrush(_frontCoverImage);
            (frontMaterial.Brush as ImageBrush).Viewbox = coverFrontImageViewport;
            (frontMaterial.Brush as ImageBrush).RelativeTransform = transform;


            var spineMaterial = (DiffuseMaterial)((MaterialGroup)_SpineCover.Material).Children[1];

            spineMaterial.Brush = new ImageBrush(_frontCoverImage);
            (spineMaterial.Brush as ImageBrush).Viewbox = spineImageViewport;
            (spineMaterial.Brush as ImageBrush).RelativeTransform = transform;

            var backMaterial = (DiffuseMaterial)((MaterialGroup)_Cover1.Material).Children[1];
            backMaterial.Brush = new ImageBrush(_frontCoverImage);
            (backMaterial.Brush as ImageBrush).Viewbox = coverBackImageViewbort;
            (backMaterial.Brush as ImageBrush).RelativeTransform = transform;

            // The edge image comes from a keyed resource, not from the cover image.
            var edgeMaterial = (MaterialGroup)TryFindResource("Material_Edge");
            var edgeDiffuse = (DiffuseMaterial)edgeMaterial.Children[1];
            edgeDiffuse.Brush = new ImageBrush((ImageSource)TryFindResource("Image_Edge"));

            // Makes the viewport visible once every brush is set.
            _Main3D.Opacity = 1;
        }

        /// <summary>
        /// Derives the spine thickness from the store's proportions and applies it to the edge mesh
        /// and the keyed transforms. A SpineWidth of 20 and a contents width of 400 give a scale of
        /// 0.05 and a half thickness of about 0.0354. The spine quad, 1.41414 wide, is scaled to
        /// about 0.0707, twice that half.
        /// </summary>
        private void SetSpineWidth()
        {
            var edgeSize = 0.7;
            var scale = ImageStore.SpineWidth / ImageStore.ContentsSize.Width;
            _spine3DWidthHarf = scale * 0.707070;
            var positions = new Point3DCollection()
                            {
                                new Point3D(-edgeSize, -1, -_spine3DWidthHarf),   //0
                                new Point3D(-edgeSize, 1, -_spine3DWidthHarf),  //1
                                new Point3D(edgeSize, 1, -_spine3DWidthHarf),   //2
                                new Point3D(edgeSize, -1, -_spine3DWidthHarf),  //3
                                new Point3D(-edgeSize, -1, 0),   //4
                                new Point3D(edgeSize, -1, 0),  //5
                                new Point3D(edgeSize, 1, 0),   //6
                                new Point3D(-edgeSize, 1, 0),  //7
                             };

            // The edges keep x at ±0.7; only their depth changes, to run from -_spine3DWidthHarf
            // to 0.
            _edgeMesh.Positions = positions;

            // The front and back covers are offset back by the same half thickness, and the
            // spine's translation and rotation center use that same value.
            TranslateTransform3D frontTransform = (TranslateTransform3D)TryFindResource("Transform3D_FrontTrans");
            frontTransform.OffsetZ = -_spine3DWidthHarf;

            TranslateTransform3D backTransform = (TranslateTransform3D)TryFindResource("Transform3D_BackTrans");
            backTransform.OffsetZ = -_spine3DWidthHarf;

            TranslateTransform3D spineCoverTransform = (TranslateTransform3D)TryFindResource("Transform3D_SpineCoverTranslation");
            spineCoverTransform.OffsetX = -_spine3DWidthHarf;
            spineCoverTransform.OffsetZ = -_spine3DWidthHarf;

            ScaleTransform3D spineCoverScale = (ScaleTransform3D)TryFindResource("Transform3D_SplineScale");
            spineCoverScale.ScaleX = scale;

            RotateTransform3D spineCoverRotate = (RotateTransform3D)TryFindResource("Transform3D_SpineRotation");
            spineCoverRotate.CenterZ = -_spine3DWidthHarf;
        }

        /// <summary>
        /// Must run after the brushes exist. It first fixes the spine geometry, then aims the
        /// camera, sets the starting side and scales the model to the page size.
        /// </summary>
        private void SetInitialPosition()
        {

            SetSpineWidth();
            var size = ImageStore.ContentsSize;

            Point3D cameraPoint;
            Vector3D cameraDirection;
            Vector3D upDirection;

            // For non-top binding the camera sits above the model at z = 4 and looks down to the
            // origin's height. Top binding mirrors this from below with up along -X, and swaps
            // width and height so the scale below follows the turned pages.
            if (ImageStore.Binding != BindingType.Top)
            {
                cameraPoint = new Point3D(0.70707, 1.5, 4);
                cameraDirection = new Vector3D(0, -1.5, -4);
                upDirection = new Vector3D(0, 1, 0);

            }
            else
            {
                size = new Size(size.Height, size.Width);

                cameraPoint = new Point3D(0.70707, -1.5, 4);
                cameraDirection = new Vector3D(0, 1.5, -4);
                upDirection = new Vector3D(-1, 0, 0);
            }

            MoveCameraPos(cameraPoint, cameraDirection, upDirection, 0.4);

            // 225 faces the left side and 315 the right, matching MoveCameraToLeft and
            // MoveCameraToRight; right binding starts on the left side, and the flag says so.
            _currentCameraAngle = (ImageStore.Binding == BindingType.Right) ? 225 : 315;
            IsRightCoverAngle = (_currentCameraAngle == 315);
            // With equal angles and no handler there is no early return. A 0.1 second animation
            // from the angle to itself replaces any running turn and pins camera and light to the
            // starting side.
            MoveCameraAndLightAngle(_currentCameraAngle, _currentCameraAngle, 0.1, null);

            // The scale is the page size over A4 on each axis, so the model takes the real page's
            // proportions while the meshes stay A4-shaped.
            ScaleTransform3D rootScale = (ScaleTransform3D)TryFindResource("Transform3D_RootScale");
            rootScale.ScaleX = size.Width / _size_A4.Width;
            rootScale.ScaleY = size.Height / _size_A4.Height;
        }

        /// <summary>
        /// Animates the camera's position, look direction and up direction together over the same
        /// duration. Each uses a quadratic ease-out plus acceleration and deceleration ratios of
        /// 0.5, and all three share one easing object.
        /// </summary>
        private void MoveCameraPos(Point3D position, Vector3D cameraDirection, Vector3D upDirection, double duration)
        {
            QuadraticEase ease = new QuadraticEase();
            ease.EasingMode = EasingMode.EaseOut;

            var ppAnime = new Point3DAnimation(position, new Duration(TimeSpan.FromSeconds(duration)));
            ppAnime.AccelerationRatio = 0.5;
            ppAnime.DecelerationRatio = 0.5;
            ppAnime.EasingFunction = ease;
            _Main3D.Camera.BeginAnimation(ProjectionCamera.PositionProperty, ppAnime);

            var lpAnime = new Vector3DAnimation(cameraDirection, new Duration(TimeSpan.FromSeconds(duration)));
            lpAnime.AccelerationRatio = 0.5;
            lpAnime.DecelerationRatio = 0.5;
            lpAnime.EasingFunction = ease;
            _Main3D.Camera.BeginAnimation(ProjectionCamera.LookDirectionProperty, lpAnime);

            var udAnime = new Vector3DAnimation(upDirection, new Duration(TimeSpan.FromSeconds(duration)));
            udAnime.AccelerationRatio = 0.5;
            udAnime.DecelerationRatio = 0.5;
            udAnime.EasingFunction = ease;
            _Main3D.Camera.BeginAnimation(ProjectionCamera.UpDirectionProperty, udAnime);

        }

        /// <summary>
        /// Turns the light and the camera through the same angles together, so the lighting stays
        /// fixed relative to the view. If the angles are equal and a handler is given, the handler
        /// is called at once with a null sender and args and nothing is animated;
        /// AngleAnimeCompleted ignores that call.
        /// </summary>
        private void MoveCameraAndLightAngle(double fromAngle, double toAngle, double duration, EventHandler completedHandler)
        {

            if (fromAngle == toAngle && completedHandler != null)
            {
                completedHandler.Invoke(null, null);
                return;
            }


            QuadraticEase ease = new QuadraticEase();
            ease.EasingMode = EasingMode.EaseOut;

            var camera = _Main3D.Camera;
            var lightTransform = (RotateTransform3D)TryFindResource("commonLightTransform");

            var lightAnime = new DoubleAnimation(fromAngle, toAngle, new Duration(TimeSpan.FromSeconds(duration)));

            lightAnime.EasingFunction = ease;

            // SnapshotAndReplace takes the place of any earlier turn, so the clocks of past turns
            // do not pile up on the rotation.
            lightTransform.Rotation.BeginAnimation(AxisAngleRotation3D.AngleProperty, lightAnime, HandoffBehavior.SnapshotAndReplace);


            // The camera's transform must be a RotateTransform3D whose rotation has an animatable
            // angle. The handler, if any, is attached to this camera animation only.
            var cameraTransfom = (RotateTransform3D)camera.Transform;

            var cameraAnime = new DoubleAnimation(fromAngle, toAngle, new Duration(TimeSpan.FromSeconds(duration)));
            cameraAnime.EasingFunction = ease;
            if (completedHandler != null)
            {
                cameraAnime.Completed += completedHandler;
            }
            cameraTransfom.Rotation.BeginAnimation(AxisAngleRotation3D.AngleProperty, cameraAnime, HandoffBehavior.SnapshotAndReplace);

        }

        #endregion  // Private Method


        #region Public Method

        /// <summary>
        /// Turns to 225 degrees only while the book is closed and the camera is on the right side;
        /// otherwise nothing happens.
        /// </summary>
        public void MoveCameraToLeft()
        {
            if (!IsBookOpen && IsRightCoverAngle)
            {
                var prevAngle = _currentCameraAngle;
                _currentCameraAngle = 225;
                MoveCameraAndLightAngle(prevAngle, _currentCameraAngle, 0.4, AngleAnimeCompleted);
                IsRightCoverAngle = false;
            }
        }

        /// <summary>
        /// Mirror of MoveCameraToLeft: turns to 315 degrees, and only from the left side of a
        /// closed book.
        /// </summary>
        public void MoveCameraToRight()
        {
            if (!IsBookOpen && !IsRightCoverAngle)
            {
                var prevAngle = _currentCameraAngle;
                _currentCameraAngle = 315;
                MoveCameraAndLightAngle(prevAngle, _currentCameraAngle, 0.4, AngleAnimeCompleted);
                IsRightCoverAngle = true;
            }
        }

        /// <summary>
        /// Runs when the camera turn ends, and the null check filters out the direct call made for
        /// equal angles. The angle is folded into the range 0 to 360, so -135 becomes 225 and 405
        /// becomes 45. The result is written to the rotation of the keyed camera resource.
        /// </summary>
        private void AngleAnimeCompleted(Object sender, EventArgs arg)
        {
            if (sender == null || arg == null) { return; }
            var camera = (Camera)TryFindResource("Other3D_MainCamera");
            var cameraTransfom = (RotateTransform3D)camera.Transform;

            if (_currentCameraAngle < 0)
            {
                _currentCameraAngle = _currentCameraAngle + 360;
            }
            else if (_currentCameraAngle >= 360)
            {
                _currentCameraAngle = _currentCameraAngle - 360;
            }

            ((AxisAngleRotation3D)cameraTransfom.Rotation).Angle = _currentCameraAngle;
            ((AnimationClock)sender).Completed -= AngleAnimeCompleted;
        }

        #endregion  // Public Method


        #region IDisposable メンバ

        /// <summary>
        /// Disposal only clears ImageStore, through Refresh.
        /// </summary>
        public void Dispose()
        {
            this.Refresh();
        }

        #endregion


        private void ContentControl_MouseMove(object sender, MouseEventArgs e)
        {
        }
    };
}
