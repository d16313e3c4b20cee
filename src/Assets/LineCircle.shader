// The trail's mesh in its vertex colours, their alpha multiplied by _Factor, blended over the picture.
Shader "Custom/LineCircle" {
	Properties {
		_Factor ("Opacity", Float) = 1
	}
	SubShader {
		Tags { "Queue" = "Transparent" "RenderType" = "Transparent" }
		Blend SrcAlpha OneMinusSrcAlpha
		ZWrite Off
		Pass {
			CGPROGRAM
			#pragma vertex vert
			#pragma fragment frag
			#include "UnityCG.cginc"

			float _Factor;

			struct v2f {
				float4 pos : SV_POSITION;
				fixed4 color : COLOR;
			};

			v2f vert(float4 vertex : POSITION, fixed4 color : COLOR) {
				v2f o;
				o.pos = mul(UNITY_MATRIX_MVP, vertex);
				o.color = color;
				o.color.a *= _Factor;
				return o;
			}

			fixed4 frag(v2f i) : SV_Target {
				return i.color;
			}
			ENDCG
		}
	}
}
