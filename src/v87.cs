using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
