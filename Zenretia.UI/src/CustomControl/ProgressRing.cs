using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Zenretia.UI.CustomControl
{
    [Localizable(true)]
    [TemplateVisualState(GroupName = "NumberOfRingStates", Name = "Five")]
    [TemplateVisualState(GroupName = "NumberOfRingStates", Name = "Six")]
    [TemplateVisualState(GroupName = "ProgressActiveStates", Name = "Active")]
    [TemplateVisualState(GroupName = "ProgressActiveStates", Name = "Inactive")]
    [Description("링(Ring) 형태의 작업 진행률을 나타냅니다.")]
    [Category("Progress Ring")]
    [Browsable(true)]
    public class ProgressRing : Control, IDisposable
    {
        /// <summary>
        /// ProgressRing의 애니메이션 활성화 상태를 결정하는 종속성 속성을 식별합니다.
        /// </summary>
        public static readonly DependencyProperty OnlyUseAnimationProperty = DependencyProperty.Register("OnlyUseAnimation", typeof(bool), typeof(ProgressRing), new PropertyMetadata(false));
        /// <summary>
        /// ProgressRing의 가로 범위 규격을 제한하는 종속성 속성을 가져옵니다.
        /// </summary>
        public static readonly DependencyProperty BoundWidthProperty = DependencyProperty.Register("BoundWidth", typeof(double), typeof(ProgressRing), new PropertyMetadata((double)0, OnBoundWidthChanged));
        /// <summary>
        /// ProgressRing의 작업 진행률 활성화 상태를 결정하는 종속성 속성을 식별합니다.
        /// </summary>
        public static readonly DependencyProperty IsProgressActiveProperty = DependencyProperty.Register("IsProgressActive", typeof(bool), typeof(ProgressRing), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure, OnActiveChanged));
        /// <summary>
        /// 기기에 표시할 ProgressRing 링 수를 결정하는 종속성 속성을 식별합니다.
        /// </summary>
        public static readonly DependencyProperty NumberOfRingProperty = DependencyProperty.Register("NumberOfRing", typeof(NumberOfRings), typeof(ProgressRing), new PropertyMetadata(NumberOfRings.Five, OnNumberOfRingChanged));

        /// <summary>
        /// ProgressRing의 세로 범위 규격을 제한하는 종속성 속성을 가져옵니다.
        /// </summary>
        public static readonly DependencyProperty MaxSizeProperty = DependencyProperty.Register("MaxSize", typeof(double), typeof(ProgressRing), new PropertyMetadata((double)0));
        /// <summary>
        /// Ring의 지름을 결정하는 종속성 속성을 식별합니다.
        /// </summary>
        public static readonly DependencyProperty RingDiameterProperty = DependencyProperty.Register("RingDiameter", typeof(double), typeof(ProgressRing), new PropertyMetadata((double)0));
        /// <summary>
        /// Ring의 동심오프셋을 결정하는 종속성 속성을 식별합니다.
        /// </summary>
        public static readonly DependencyProperty RingOffsetProperty = DependencyProperty.Register("RingOffset", typeof(Thickness), typeof(ProgressRing), new PropertyMetadata((Thickness)new Thickness()));

        private bool disposedValue;

        /// <summary>
        /// ProgressRing 동작을 무조건 사용할지 여부를 가져오거나 설정합니다.
        /// </summary>
        [Description("ProgressRing 동작을 무조건 사용할지 여부를 가져오거나 설정합니다.")]
        [Localizable(true)]
        [Category("Progress Ring")]
        public bool OnlyUseAnimation
        {
            get { return (bool)GetValue(OnlyUseAnimationProperty); }
            set { SetValue(OnlyUseAnimationProperty, value); }
        }
        /// <summary>
        /// ProgressRing의 가로 범위 규격을 제한하는 종속성 속성을 가져옵니다.
        /// </summary>
        public double BoundWidth
        {
            get { return (double)GetValue(BoundWidthProperty); }
            private set { SetValue(BoundWidthProperty, value); }
        }
        /// <summary>
        /// ProgressRing 작업 진행률의 활성화 여부를 가져오거나 설정합니다.
        /// </summary>
        [Description("ProgressRing 작업 진행률의 활성화 여부를 가져오거나 설정합니다.")]
        [Localizable(true)]
        [Category("Progress Ring")]
        public bool IsProgressActive
        {
            get { return (bool)GetValue(IsProgressActiveProperty); }
            set { SetValue(IsProgressActiveProperty, value); }
        }
        /// <summary>
        /// ProgressRing 작업 진행률을 표시할 링의 갯 수를 가져오거나 설정합니다.
        /// </summary>
        [Description("ProgressRing 작업 진행률을 표시할 링의 갯 수를 가져오거나 설정합니다.")]
        [Localizable(true)]
        [Category("Progress Ring")]
        public NumberOfRings NumberOfRing
        {
            get { return (NumberOfRings)GetValue(NumberOfRingProperty); }
            set { SetValue(NumberOfRingProperty, value); }
        }
        /// <summary>
        /// ProgressRing의 세로 범위 규격을 제한하는 종속성 속성을 가져옵니다.
        /// </summary>
        public double MaxSize
        {
            get { return (double)GetValue(MaxSizeProperty); }
            private set { SetValue(MaxSizeProperty, value); }
        }
        /// <summary>
        /// Ring의 지름을 결정하는 종속성 속성을 식별합니다.
        /// </summary>
        public double RingDiameter
        {
            get { return (double)GetValue(RingDiameterProperty); }
            private set { SetValue(RingDiameterProperty, value); }
        }
        /// <summary>
        /// Ring의 동심오프셋을 결정하는 종속성 속성을 식별합니다.
        /// </summary>
        public Thickness RingOffset
        {
            get { return (Thickness)GetValue(RingOffsetProperty); }
            private set { SetValue(RingOffsetProperty, value); }
        }

        static ProgressRing() => DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressRing), new FrameworkPropertyMetadata(typeof(ProgressRing)));
        /// <summary>
        /// ProgressRing 클래스의 새 인스턴스를 초기화합니다.
        /// </summary>
        public ProgressRing() => this.SizeChanged += ProgressRing_SizeChanged;
        /// <summary>
        /// 크기가 변경되었을 때 현재 너비를 ProgressRing의 가로 범위 규격으로 설정합니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProgressRingSizeChanged(object sender, SizeChangedEventArgs e) => this.BoundWidth = this.ActualWidth;
        /// <summary>
        /// 지정된 크기를 현재 ProgressRing 세로 범위 규격으로 사용하여 링의 진행률 테두리파 지름 및 동심오프셋 값을 계산해 설정합니다.
        /// </summary>
        /// <param name="RefSize">링의 진행률 테두리파 지름 및 동심오프셋 값을 계산할 때 사용할 크기</param>
        private void CalculateRingFactors(double RefSize)
        {
            this.MaxSize = RefSize <= 1 ? 1 : RefSize;
            this.RingDiameter = RefSize <= 1 ? 4 : (RefSize * 1.75);
            this.RingOffset = new Thickness(0, RefSize * 0.275, 0, 0);
        }
        /// <summary>
        /// ProgressRing의 가로 범위 규격을 제한하는 종속성 속성이 변경되었을 때 실행합니다.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnBoundWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ProgressRing progressRing) return;
            progressRing.CalculateRingFactors((double)e.NewValue);
        }
        /// <summary>
        /// 링 수가 변경되었을 때 실행합니다.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnNumberOfRingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ProgressRing progressRing) return;
            progressRing.UpdateNumberOfRingState();
        }
        /// <summary>
        /// NumberOfRing 설정값에 따라 애니메이션의 표시 여부를 업데이트합니다.
        /// </summary>
        private void UpdateNumberOfRingState()
        {
            switch (this.NumberOfRing)
            {
                case NumberOfRings.Five:
                    VisualStateManager.GoToState(this, "Five", true);
                    break;
                default:
                    VisualStateManager.GoToState(this, "Six", true);
                    break;
            }
        }
        /// <summary>
        /// ProgressRing 동작 상태에 따라 애니메이션의 활성화 여부를 업데이트합니다.
        /// </summary>
        private void UpdateActiveState()
        {
            if (this.IsProgressActive)
            {
                VisualStateManager.GoToState(this, "Active", true);
                return;
            }
            VisualStateManager.GoToState(this, "Inactive", true);
        }
        /// <summary>
        /// IsProgressActive 값에 따라 ProgressRing 동작 상태를 업데이트합니다.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ProgressRing progressRing) return;
            progressRing.UpdateActiveState();
        }
        /// <summary>
        /// ProgressRing에 필요한 구성 요소를 초기화합니다.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.UpdateActiveState();
            this.UpdateNumberOfRingState();
        }
        /// <summary>
        /// ProgressRing의 비관리 리소스를 해제합니다.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool Disposing)
        {
            if (!this.disposedValue) this.disposedValue = true;
        }
        private void ProgressRing_SizeChanged(object sender, SizeChangedEventArgs e) => this.OnProgressRingSizeChanged(sender, e);
    }
}
