/*
 * Plays the game's sound effects and music in response to calls from other scripts. Most public
 * methods first check the global ApplicationInitialSetup flag for sounds or music, then check that
 * their AudioSource is active, optionally move it to the event position, and play it. Music tracks
 * are children of one container; PlayMusicTrack picks one by name and keeps it in
 * m_currentMusicTrack, and the background ramps and the slow fade in Update act on that track.
 * Update also drives timed state shared with the event methods: the charge loop follows its init
 * clip, and the wall-move per-frame maximum is cleared. Start calls Reset, which can be called
 * again later to clear counters and stop the looping sounds.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour {
	/// <summary>
	/// Each direct child is expected to carry an AudioSource, since the music methods call
	/// GetComponent on every child; all music work is skipped while the container is inactive in
	/// the hierarchy.
	/// </summary>
	public GameObject m_msxContainer; // all music is in this

	/////////////////////////

	int m_blockHitSoundPlayCurrentIndex = 0;
	/// <summary>
	/// Update clears m_blockChainHitActive once m_blockChainHitResetDelay seconds of scaled
	/// Time.time have passed since m_blockChainHitStartTime.
	/// </summary>
	int m_blockChainHitCounter = 0;
	float m_blockChainHitStartTime = 0.0f;
	bool m_blockChainHitActive = false;
	
	/// <summary>
	/// In seconds: a chain marked active at Time.time 5.0 is cleared by the first Update at or
	/// after 6.0.
	/// </summary>
	float m_blockChainHitResetDelay = 1.0f;
	
	/// <summary>
	/// The child of m_msxContainer last started by PlayMusicTrack. It is null until then, and the
	/// background methods return early while it is null.
	/// </summary>
	GameObject m_currentMusicTrack = null;
	
	/// <summary>
	/// The volume the current track settles at when pushed to the background, and where the ramp
	/// back up begins.
	/// </summary>
	float m_backgroundMusicBackgroundVol = 0.5f;
	/// <summary>
	/// Length, in real seconds, of each ramp between full volume and the background volume.
	/// </summary>
	float m_dryWetTime = 1.0f;
	
	bool m_putMusicToBackground = true;
	
	////////////////////////////
	
	public AudioSource m_blockHitSfx;
	
	/// <summary>
	/// Three bounce variants, chosen in PlayPadBounceSound by the ball's x scale.
	/// </summary>
	public AudioSource m_padBounceSfx;
	public AudioSource m_padBounceBigBalllSfx;
	public AudioSource m_padBounceSmallBallSfx;
	
	public AudioSource m_explosionSfx;
	public AudioSource m_platformOpenSfx;
	public AudioSource m_concreteBlockHitSfx;
	public AudioSource m_switchSwitchedSfx;
	public AudioSource m_pistonMoveSfx;
	
	public AudioSource m_spawnerSfx;
	
	public AudioSource m_borderHitSfx;
	
	public AudioSource m_ballReleaseSfx;
	public AudioSource m_ballLoseSfx;
	
	public AudioSource m_bouncyWallInitSfx;
	
	/// <summary>
	/// PlayBlockFallSound uses these five sources in turn. Play on a single source restarts its
	/// clip, so rotating lets up to five falls sound at once.
	/// </summary>
	public AudioSource m_blockFallSfx1;
	public AudioSource m_blockFallSfx2;
	public AudioSource m_blockFallSfx3;
	public AudioSource m_blockFallSfx4;
	public AudioSource m_blockFallSfx5;
	/// <summary>
	/// Index of the block-fall source used last, 0 to 4. Reset sets it back to 0.
	/// </summary>
	int m_blockFallSfxCounter = 0;
	
	public AudioSource m_borderWallsOpenSfx;
	
	/// <summary>
	/// Three sources rotated by PlayBlockDestroyedSound in the same way as the fall sources.
	/// </summary>
	public AudioSource m_blockDestroyedSfx1;
	public AudioSource m_blockDestroyedSfx2;
	public AudioSource m_blockDestroyedSfx3;
	int m_blockDestroyedSfxCounter = 0;
	
	public AudioSource m_padHooverSfx;
	
	/// <summary>
	/// Multiplier for the volumes set by the pad-hover and wall-move loops. Start sets it to 1.
	/// </summary>
	float m_baseSoundEffectsVolume = 1.0f;
	
	public AudioSource m_bonusBigBall;
	
	/// <summary>
	/// Electric-ball layers. After each UpdateElectricBallSound call with sounds enabled, at most
	/// one of them is playing.
	/// </summary>
	public AudioSource m_bonusElektro1;
	public AudioSource m_bonusElektro2;
	public AudioSource m_bonusElektro3;
	public AudioSource m_bonusElektro4;
	
	/// <summary>
	/// When the number of hit blocks rises, one of these is played at random.
	/// </summary>
	public AudioSource m_bonusElektroSpark1;
	public AudioSource m_bonusElektroSpark2;
	public AudioSource m_bonusElektroSpark3;
	public AudioSource m_bonusElektroSpark4;
	/// <summary>
	/// Count from the previous UpdateElectricBallSound call, compared with the new count to decide
	/// on a spark.
	/// </summary>
	int m_previousNumberOfElectricHittedBlocks = 0;
	
	/// <summary>
	/// m_bonusChargeInit plays first. While m_chargeBonusInProgress is true, Update starts
	/// m_bonusChargeLoop whenever neither clip is playing. One of the two release clips ends the
	/// charge.
	/// </summary>
	public AudioSource m_bonusChargeInit;
	public AudioSource m_bonusChargeLoop;
	public AudioSource m_bonusChargeReleaseBig;
	public AudioSource m_bonusChargeReleaseSmall;
	bool m_chargeBonusInProgress = false;
	
	public AudioSource m_bonusTrippleBall;
	
	/// <summary>
	/// m_DropperMove is also the source the wall-move methods start, stop and set the volume of.
	/// </summary>
	public AudioSource m_DropperMove;
	public AudioSource m_DropperDrop;
	
	public AudioSource m_teleportSfx;
	
	public AudioSource m_bonusElectricBall;
	public AudioSource m_bonusDrunkBall;
	public AudioSource m_bonusExplodingBall;
	public AudioSource m_bonusSmallPad;
	public AudioSource m_bonusBigPad;
	public AudioSource m_bonusStickyPad;
	public AudioSource m_bonusSealGap;
	public AudioSource m_bonusSmallBall;
	
	public AudioSource m_levelFinishedSfx;
	public AudioSource m_levelFailedSfx;
	public AudioSource m_levelChangeSfx;
	public AudioSource m_pauseOnSfx;
	public AudioSource m_pauseOffSfx;
	
	public AudioSource m_explosiveBallHitSfx;
	public AudioSource m_frozenHitSfx;
	public AudioSource m_ingameSwitchSfx;
	public AudioSource m_magnetChargedSfx;
	public AudioSource m_magnetOffSfx;
	public AudioSource m_magnetOnSfx;
	public AudioSource m_magnetHitSfx;
	public AudioSource m_newLifeSfx;
	public AudioSource m_sealGapActive;
	public AudioSource m_sealGapHit;
	public AudioSource m_stickyPadCatchSfx;
	
	public AudioSource m_changeBlockType1Sfx;
	public AudioSource m_changeBlockType2Sfx;
	public AudioSource m_changeBlockType3Sfx;
	public AudioSource m_changeBlockType4Sfx;
	public AudioSource m_changeBlockType5Sfx;
	
	public AudioSource m_gravityChangeLeft;
	public AudioSource m_gravityChangeRight;
	
	/// <summary>
	/// PutMusicToBackground and BringMusicFromBackground each set their own flag and clear the
	/// other, so at most one ramp is active. Each ramp has a real-time start stamp that Update
	/// reads.
	/// </summary>
	bool m_bringMusicFromBackground = false;
	float m_putMusicToBackgroundStartTime = 0;
	float m_bringMusicFromBackgroundStartTime = 0;
	/// <summary>
	/// Loudest wall-move level requested in the current frame. Update sets it back to 0 every frame
	/// while sounds are enabled.
	/// </summary>
	float m_wallMoveMaxPowerOfSound_thisFrame = 0.0f;
	
	/// <summary>
	/// Set by StopMusicSlowly. While true, Update lowers m_fadeOutMusicVolume, applies it to the
	/// current track, and cancels both background ramps.
	/// </summary>
	bool m_fadeOutMusic = false;
	float m_fadeOutMusicVolume = 0.0f;
	
	/// <summary>
	/// Static, so it is shared by every instance and can be set without a reference. While true,
	/// PlayBlockFallSound returns at once.
	/// </summary>
	public static bool s_disableBlockFallSound = false;
	
	/// <summary>
	/// Runs once before the first Update. It clears both ramp flags so no ramp starts before a
	/// track has been chosen; Reset then clears the rest.
	/// </summary>
	void Start() {
		m_baseSoundEffectsVolume = 1.0f;
		
		
		m_bringMusicFromBackground = false;
		m_putMusicToBackground = false;
		
		// Writes a volume on every music child. PlayMusicTrack later sets the chosen track to 1.0.
		if(m_msxContainer.activeInHierarchy) {
			foreach (Transform child in m_msxContainer.transform) {
				child.gameObject.GetComponent<AudioSource>().volume = 255;
			}
		}
		
		Reset();
	}
	
	/// <summary>
	/// Clears counters and flags, and stops the electric, wall-move and seal-gap loops. The stop
	/// helpers return early when sounds are disabled, so those loops are stopped only if sounds are
	/// enabled at the time of the call. With the counters at 0, the next fall plays the second fall
	/// source and the next destroy the second destroyed source, because those methods advance the
	/// counter before choosing.
	/// </summary>
	public void Reset() {
		m_blockChainHitActive = false;
		
		m_blockDestroyedSfxCounter = 0;
		m_blockFallSfxCounter = 0;
		
		m_previousNumberOfElectricHittedBlocks = 0;
		m_chargeBonusInProgress = false;
		
		m_wallMoveMaxPowerOfSound_thisFrame = 0.0f;
		
		StopElectricBallSound();
		// Passing 0 stops the wall-move loop if it is playing. The per-frame maximum was already
		// zeroed above.
		UpdateWallMoveSound(0);
		StopSealGapActiveSound();
		
		m_fadeOutMusic = false;
		m_fadeOutMusicVolume = 0.0f;
	}
	
	/// <summary>
	/// For p_track 1 to 5, starts each child whose name contains "MSX n". Any other value, such as
	/// 0 or 7, falls through to the last branch and picks "MSX 6". Each matching child is restarted
	/// and becomes m_currentMusicTrack, so with several matches the last in sibling order is kept.
	/// Children that do not match are left as they are.
	/// </summary>
	public void PlayMusicTrack(int p_track) {
		if(!ApplicationInitialSetup.s_musicEnabled) {
			return;
		}
		
		if(m_msxContainer.activeInHierarchy) {
			foreach (Transform child in m_msxContainer.transform) {
				
				if(p_track == 1) {
					if(child.name.Contains("MSX 1")) {
						// This returns before the volume reset at the end, so asking again for the
						// current track while it plays changes nothing, not even its volume.
						if(m_currentMusicTrack != null && m_currentMusicTrack.GetComponent<AudioSource>().isPlaying && m_currentMusicTrack == child.gameObject) {
							// this requested track is already playing
							return;
						}
					
						if(child.gameObject.GetComponent<AudioSource>().isPlaying) {
							child.gameObject.GetComponent<AudioSource>().Stop();
						}
						// The clip starts from its beginning whether or not it was already
						// playing.
						child.gameObject.GetComponent<AudioSource>().Play();
						m_currentMusicTrack = child.gameObject;
					}
				}
				
				else if(p_track == 2) {
					if(child.name.Contains("MSX 2")) {
						if(m_currentMusicTrack != null && m_currentMusicTrack.GetComponent<AudioSource>().isPlaying && m_currentMusicTrack == child.gameObject) {
							// this requested track is already playing
							return;
						}
						
						if(child.gameObject.GetComponent<AudioSource>().isPlaying) {
							child.gameObject.GetComponent<AudioSource>().Stop();
						}
						child.gameObject.GetComponent<AudioSource>().Play();
						m_currentMusicTrack = child.gameObject;
					}
				}
				else if(p_track == 3) {
					if(child.name.Contains("MSX 3")) {
						if(m_currentMusicTrack != null && m_currentMusicTrack.GetComponent<AudioSource>().isPlaying && m_currentMusicTrack == child.gameObject) {
							// this requested track is already playing
							return;
						}

						if(child.gameObject.GetComponent<AudioSource>().isPlaying) {
							child.gameObject.GetComponent<AudioSource>().Stop();
						}
						child.gameObject.GetComponent<AudioSource>().Play();
						m_currentMusicTrack = child.gameObject;
					}
				}
				
				else if(p_track == 4) {
					if(child.name.Contains("MSX 4")) {
						if(m_currentMusicTrack != null && m_currentMusicTrack.GetComponent<AudioSource>().isPlaying && m_currentMusicTrack == child.gameObject) {
							// this requested track is already playing
							return;
						}
						
						if(child.gameObject.GetComponent<AudioSource>().isPlaying) {
							child.gameObject.GetComponent<AudioSource>().Stop();
						}
						child.gameObject.GetComponent<AudioSource>().Play();
						m_currentMusicTrack = child.gameObject;
					}
				}
				
				else if(p_track == 5) {
					if(child.name.Contains("MSX 5")) {
						if(m_currentMusicTrack != null && m_currentMusicTrack.GetComponent<AudioSource>().isPlaying && m_currentMusicTrack == child.gameObject) {
							// this requested track is already playing
							return;
						}
						
						if(child.gameObject.GetComponent<AudioSource>().isPlaying) {
							child.gameObject.GetComponent<AudioSource>().Stop();
						}
						child.gameObject.GetComponent<AudioSource>().Play();
						m_currentMusicTrack = child.gameObject;
					}
				}
				
				else if(child.name.Contains("MSX 6")) {
					if(m_currentMusicTrack != null && m_currentMusicTrack.GetComponent<AudioSource>().isPlaying && m_currentMusicTrack == child.gameObject) {
						// this requested track is already playing
						return;
					}
					
					if(child.gameObject.GetComponent<AudioSource>().isPlaying) {
						child.gameObject.GetComponent<AudioSource>().Stop();
					}
					child.gameObject.GetComponent<AudioSource>().Play();
					m_currentMusicTrack = child.gameObject;
				}

			}
		}
		
		// Sets full volume on the chosen track, undoing a fade or background level. If nothing
		// matched, this applies to the previously current track, if there is one.
		if(m_currentMusicTrack != null)
			m_currentMusicTrack.GetComponent<AudioSource>().volume = 1.0f;
	}
	
	/// <summary>
	/// True when any music child is playing, not only m_currentMusicTrack. False while the
	/// container is inactive.
	/// </summary>
	public bool IsMusicPlaying() {
		if(m_msxContainer.activeInHierarchy) {
			foreach (Transform child in m_msxContainer.transform) {
				if(child.gameObject.GetComponent<AudioSource>().isPlaying) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Stops every playing child. m_currentMusicTrack keeps its reference.
	/// </summary>
	public void StopMusic() {
		if(m_msxContainer.activeInHierarchy) {
			foreach (Transform child in m_msxContainer.transform) {
				if(child.gameObject.GetComponent<AudioSource>().isPlaying) {
					child.gameObject.GetComponent<AudioSource>().Stop();
				}
			}
		}
	}
	
	/// <summary>
	/// Only arms the fade; Update does the work. The fade starts at 1.0 even if the track was at
	/// the background level, loses deltaTime/2 each frame, and so lasts about 2 seconds of scaled
	/// game time before the track is stopped.
	/// </summary>
	public void StopMusicSlowly() {
		m_fadeOutMusic = true;
		m_fadeOutMusicVolume = 1.0f;
		
	}
	
	/// <summary>
	/// Starts a ramp down to the background volume. It starts only from exactly 1.0 or while a ramp
	/// up is running, so calling during a ramp down or at the background level does nothing. The
	/// new curve begins at 1.0, so a track partway up jumps to full volume before descending.
	/// </summary>
	public void PutMusicToBackground() {
		if(!ApplicationInitialSetup.s_musicEnabled) {
			return;
		}
		
		if(m_currentMusicTrack == null) {
			return;
		}
		
		
		if(m_currentMusicTrack.GetComponent<AudioSource>().volume == 1.0f || m_bringMusicFromBackground) {
			m_bringMusicFromBackground = false;
			m_putMusicToBackground = true;
			m_putMusicToBackgroundStartTime = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Starts a ramp up from any level below 1.0 and cancels a ramp down; at exactly 1.0 it does
	/// nothing. The curve begins at the background volume, whatever the current level is.
	/// </summary>
	public void BringMusicFromBackground() {
		if(!ApplicationInitialSetup.s_musicEnabled) {
			return;
		}
		
		if(m_currentMusicTrack == null) {
			return;
		}

		
		if(m_currentMusicTrack.GetComponent<AudioSource>().volume != 1.0f) {
			m_putMusicToBackground = false;
			m_bringMusicFromBackground = true;
			m_bringMusicFromBackgroundStartTime = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// The sound part and the music part are gated by separate flags, so either can run without the
	/// other.
	/// </summary>
	void Update() {
		if(ApplicationInitialSetup.s_soundsEnabled) {
		
			// Time.time is scaled game time, so this window does not advance while Time.timeScale
			// is 0.
			if(m_blockChainHitActive && Time.time - m_blockChainHitStartTime >= m_blockChainHitResetDelay) {
				m_blockChainHitActive = false;
			}
			// Hands over from the init clip to the loop. This is checked every frame while the
			// charge is in progress, so the loop is started again whenever it has stopped.
			if(m_chargeBonusInProgress && !m_bonusChargeInit.isPlaying && !m_bonusChargeLoop.isPlaying) {
				m_bonusChargeLoop.Play();
			}
			
			// Clears the per-frame maximum so the UpdateWallMoveSound calls of the next frame
			// compete afresh.
			m_wallMoveMaxPowerOfSound_thisFrame = 0.0f;
		}
		
		if(ApplicationInitialSetup.s_musicEnabled) {
			// A fade-out takes priority and cancels both background ramps.
			if(m_fadeOutMusic) {
				m_bringMusicFromBackground = false;
				m_putMusicToBackground = false;
				
				// At 60 frames per second, deltaTime is about 0.0167, so each frame removes about
				// 0.0083 and 1.0 reaches 0 after about 120 frames.
				m_fadeOutMusicVolume -= Time.deltaTime/2.0f;
				if(m_fadeOutMusicVolume <= 0.0f) {
					Debug.Log("music completly faded");
					m_fadeOutMusic = false;
					m_fadeOutMusicVolume = 0.0f;
					
					// The track is stopped before the volume write below, which then sets it to 0.
					m_currentMusicTrack.GetComponent<AudioSource>().Stop();
				}
				
				m_currentMusicTrack.GetComponent<AudioSource>().volume = m_fadeOutMusicVolume;
			}
			else {
				if(m_bringMusicFromBackground) {
					
					// Uses real time, so the ramp still advances when Time.timeScale is 0.
					if(Time.realtimeSinceStartup - m_bringMusicFromBackgroundStartTime < m_dryWetTime) {
						
						float maxVol = 1.0f;
						// minVol holds the span from the background level to full volume (0.5 with
						// the defaults), not a volume.
						float minVol = maxVol - m_backgroundMusicBackgroundVol;
						
						// With the defaults, 0.4 real seconds in gives 0.5 + 0.5 * 0.4 / 1.0 =
						// 0.7.
						float volume = m_backgroundMusicBackgroundVol + (minVol * (Time.realtimeSinceStartup - m_bringMusicFromBackgroundStartTime) / m_dryWetTime);

						m_currentMusicTrack.GetComponent<AudioSource>().volume = volume;
					}
					else {
						// After m_dryWetTime the volume is set to exactly 1.0, which is the value
						// PutMusicToBackground compares against.
						m_currentMusicTrack.GetComponent<AudioSource>().volume = 1.0f;
						m_bringMusicFromBackground = false;
					}
				}
				
				if(m_putMusicToBackground) {
	
					
					if(Time.realtimeSinceStartup - m_putMusicToBackgroundStartTime < m_dryWetTime) {
						
						float maxVol = 1.0f;
						float minVol = maxVol - m_backgroundMusicBackgroundVol;
						
						// With the defaults, 0.4 seconds in gives 1.0 - 0.5 * 0.4 / 1.0 = 0.8.
						float volume = maxVol - (minVol * (Time.realtimeSinceStartup - m_putMusicToBackgroundStartTime) / m_dryWetTime);
						
						m_currentMusicTrack.GetComponent<AudioSource>().volume = volume;
					}
					else {
						// Ends exactly on the background volume. BringMusicFromBackground sees
						// this as below 1.0 and will ramp back up.
						m_currentMusicTrack.GetComponent<AudioSource>().volume = m_backgroundMusicBackgroundVol;
						m_putMusicToBackground = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// One shared source: moving it to p_position and calling Play restarts the clip there, cutting
	/// off a hit still sounding elsewhere.
	/// </summary>
	public void PlayBlockHitSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_blockHitSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_blockHitSfx.transform.position = p_position;
		m_blockHitSfx.Play();
	}
	
	/// <summary>
	/// Chooses the clip by the ball's x scale only: below 1 is small, above 1 is big, exactly 1 is
	/// the normal bounce. ball is dereferenced, so it must not be null.
	/// </summary>
	public void PlayPadBounceSound(Vector3 p_position, GameObject ball) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		bool ballSmall = false;
		bool ballBig = false;
		if(ball.transform.localScale.x < 1.0f) {
			ballSmall = true;
		}
		else if(ball.transform.localScale.x > 1.0f) {
			ballBig = true;
		}
		
		if(ballSmall) {
			m_padBounceSmallBallSfx.transform.position = p_position;
			m_padBounceSmallBallSfx.Play();
		}
		else if(ballBig) {
			m_padBounceBigBalllSfx.transform.position = p_position;
			m_padBounceBigBalllSfx.Play();
		}
		else {
			m_padBounceSfx.transform.position = p_position;
			m_padBounceSfx.Play();
		}
	}
	
	/// <summary>
	/// Positioned like the block hit. A second explosion restarts this one source at the new spot.
	/// </summary>
	public void PlayExplosionSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_explosionSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_explosionSfx.transform.position = p_position;
		m_explosionSfx.Play();
	}
	
	public void PlayConcreteBlockHitSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_concreteBlockHitSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_concreteBlockHitSfx.transform.position = p_position;
		m_concreteBlockHitSfx.Play();
	}
	
	/// <summary>
	/// Not positioned; the source plays wherever it already is.
	/// </summary>
	public void PlayPistonMoveSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_pistonMoveSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_pistonMoveSfx.Play();
	}
	
	public void PlayBorderHitSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_borderHitSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_borderHitSfx.transform.position = p_position;
		m_borderHitSfx.Play();
	}
	
	public void PlayBallReleaseSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_ballLoseSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		if(!m_ballReleaseSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_ballReleaseSfx.Play();
	}
	
	/// <summary>
	/// Plays the ball-lose clip from the source's current position.
	/// </summary>
	public void PlayBallLoseSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_ballLoseSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_ballLoseSfx.Play();
	}
	
	public void PlayBouncyWallInitSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bouncyWallInitSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bouncyWallInitSfx.transform.position = p_position;
		m_bouncyWallInitSfx.Play();
	}
	
	/// <summary>
	/// Each call advances the counter first and then plays the source it now points to, cycling 1,
	/// 2, 3, 4, 0. After Reset the sources play in the order 2, 3, 4, 5, 1, 2 and so on. Only the
	/// first source's active state is checked.
	/// </summary>
	public void PlayBlockFallSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(s_disableBlockFallSound) {
			return;
		}
		
		if(!m_blockFallSfx1.gameObject.activeInHierarchy) {
			return;
		}
		
		m_blockFallSfxCounter += 1;
		if(m_blockFallSfxCounter >= 5) {
			m_blockFallSfxCounter = 0;
		}
		
		if(m_blockFallSfxCounter == 0) {
			m_blockFallSfx1.transform.position = p_position;
			m_blockFallSfx1.Play();
		}
		if(m_blockFallSfxCounter == 1) {
			m_blockFallSfx2.transform.position = p_position;
			m_blockFallSfx2.Play();
		}
		if(m_blockFallSfxCounter == 2) {
			m_blockFallSfx3.transform.position = p_position;
			m_blockFallSfx3.Play();
		}
		if(m_blockFallSfxCounter == 3) {
			m_blockFallSfx4.transform.position = p_position;
			m_blockFallSfx4.Play();
		}
		if(m_blockFallSfxCounter == 4) {
			m_blockFallSfx5.transform.position = p_position;
			m_blockFallSfx5.Play();
		}
	}
	
	public void PlayBorderWallsOpenSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_borderWallsOpenSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_borderWallsOpenSfx.Play();
	}
	
	/// <summary>
	/// Same rotation over three sources: after Reset the calls play sources 2, 3, 1, 2 and so on.
	/// Only the first source's active state is checked.
	/// </summary>
	public void PlayBlockDestroyedSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_blockDestroyedSfx1.gameObject.activeInHierarchy) {
			return;
		}
		
		m_blockDestroyedSfxCounter += 1;
		if(m_blockDestroyedSfxCounter >= 3) {
			m_blockDestroyedSfxCounter = 0;
		}
		
		if(m_blockDestroyedSfxCounter == 0) {
			m_blockDestroyedSfx1.transform.position = p_position;
			m_blockDestroyedSfx1.Play();
		}
		if(m_blockDestroyedSfxCounter == 1) {
			m_blockDestroyedSfx2.transform.position = p_position;
			m_blockDestroyedSfx2.Play();
		}
		if(m_blockDestroyedSfxCounter == 2) {
			m_blockDestroyedSfx3.transform.position = p_position;
			m_blockDestroyedSfx3.Play();
		}
	}
	
	/// <summary>
	/// Private helpers, called from UpdatePadHooverSound.
	/// </summary>
	void StartPadHooverSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_padHooverSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_padHooverSfx.Play();
	}
	
	void StopPadHooverSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_padHooverSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_padHooverSfx.Stop();
	}
	
	/// <summary>
	/// Meant to be called repeatedly with a level. A level of 0 stops the loop; any other value
	/// starts it if needed. The volume is then set to the base volume times p_powerOfSound, so 0.6
	/// gives 0.6 with the base of 1.
	/// </summary>
	public void UpdatePadHooverSound(float p_powerOfSound) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_padHooverSfx.gameObject.activeInHierarchy) {
			return;
		}
		if(p_powerOfSound == 0) {
			if(m_padHooverSfx.isPlaying) {
				StopPadHooverSound();
			}
		}
		else {
			if(!m_padHooverSfx.isPlaying) {
				StartPadHooverSound();
			}
		}
		
		m_padHooverSfx.volume = m_baseSoundEffectsVolume * p_powerOfSound;
	}
	
	public void PlayBonusActivatedBigBallSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusBigBall.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bonusBigBall.Play();
	}
	
	public void PlayBonusActivatedElectricBallSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusElectricBall.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bonusElectricBall.Play();
	}
	
	public void PlayBonusActivatedDrunkBallSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusDrunkBall.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bonusDrunkBall.Play();
	}
	
	public void PlayBonusActivatedExplodingBallSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusExplodingBall.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bonusExplodingBall.Play();
	}
	
	public void PlayBonusActivatedSmallPadSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusSmallPad.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bonusSmallPad.Play();
	}
	
	public void PlayBonusActivatedBigPadSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusBigPad.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bonusBigPad.Play();
	}
	
	public void PlayBonusActivatedStickyPadSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusStickyPad.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bonusStickyPad.Play();
	}
	
	/// <summary>
	/// Also starts the seal-gap active sound, which keeps going until StopSealGapActiveSound or
	/// Reset stops it.
	/// </summary>
	public void PlayBonusActivatedSealGapSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusSealGap.gameObject.activeInHierarchy) {
			return;
		}

		m_bonusSealGap.Play();
		m_sealGapActive.Play();
	}
	
	/// <summary>
	/// Positioned hit on the sealed gap, separate from the active sound started above.
	/// </summary>
	public void PlaySealGapHitSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_sealGapHit.gameObject.activeInHierarchy) {
			return;
		}
		
		m_sealGapHit.transform.position = p_position;
		m_sealGapHit.Play();
	}
	
	public void PlayBonusActivatedSmallBallSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusSmallBall.gameObject.activeInHierarchy) {
			return;
		}

		m_bonusSmallBall.Play();
	}
	
	/// <summary>
	/// Stops all four layers without checking whether they are playing or active.
	/// </summary>
	public void StopElectricBallSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		m_bonusElektro1.Stop();
		m_bonusElektro2.Stop();
		m_bonusElektro3.Stop();
		m_bonusElektro4.Stop();
	}
	
	/// <summary>
	/// Maps the hit count to one layer: 1 to layer 1, 2 or 3 to layer 2, 4 to layer 3, 5 or more to
	/// layer 4, and 0 to none. A layer that is already playing is left running, so repeated calls
	/// do not restart it.
	/// </summary>
	public void UpdateElectricBallSound(int numberOfHittedBlocks) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
	
		if(numberOfHittedBlocks == 0) {
			StopElectricBallSound();
		}
		else if(numberOfHittedBlocks == 1) {
			if(!m_bonusElektro1.isPlaying) {
				m_bonusElektro1.Play();
			}
			if(m_bonusElektro2.isPlaying) {
				m_bonusElektro2.Stop();
			}
			if(m_bonusElektro3.isPlaying) {
				m_bonusElektro3.Stop();
			}
			if(m_bonusElektro4.isPlaying) {
				m_bonusElektro4.Stop();
			}
		}
		else if(numberOfHittedBlocks <= 3) {
			if(m_bonusElektro1.isPlaying) {
				m_bonusElektro1.Stop();
			}
			if(!m_bonusElektro2.isPlaying) {
				m_bonusElektro2.Play();
			}
			if(m_bonusElektro3.isPlaying) {
				m_bonusElektro3.Stop();
			}
			if(m_bonusElektro4.isPlaying) {
				m_bonusElektro4.Stop();
			}
		}
		else if(numberOfHittedBlocks <= 4) {
			if(m_bonusElektro1.isPlaying) {
				m_bonusElektro1.Stop();
			}
			if(m_bonusElektro2.isPlaying) {
				m_bonusElektro2.Stop();
			}
			if(!m_bonusElektro3.isPlaying) {
				m_bonusElektro3.Play();
			}
			if(m_bonusElektro4.isPlaying) {
				m_bonusElektro4.Stop();
			}
		}
		else {
			if(m_bonusElektro1.isPlaying) {
				m_bonusElektro1.Stop();
			}
			if(m_bonusElektro2.isPlaying) {
				m_bonusElektro2.Stop();
			}
			if(m_bonusElektro3.isPlaying) {
				m_bonusElektro3.Stop();
			}
			if(!m_bonusElektro4.isPlaying) {
				m_bonusElektro4.Play();
			}
		}
		
		// Random.Range with int arguments excludes the upper bound, so rand is 0 to 3 and each
		// spark has a one-in-four chance. For example, counts of 2 then 3 give a spark; 3 then 3,
		// or 3 then 1, do not.
		if(numberOfHittedBlocks > m_previousNumberOfElectricHittedBlocks) {
			int rand = Random.Range(0, 4);
			
			if(rand == 0) {
				m_bonusElektroSpark1.Play();
			}
			if(rand == 1) {
				m_bonusElektroSpark2.Play();
			}
			if(rand == 2) {
				m_bonusElektroSpark3.Play();
			}
			if(rand == 3) {
				m_bonusElektroSpark4.Play();
			}
		}
		
		// Stored even when the count fell, so going from 4 to 2 and then to 3 sparks again.
		m_previousNumberOfElectricHittedBlocks = numberOfHittedBlocks;
	}
	
	public void StopSealGapActiveSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		m_sealGapActive.Stop();
	}
	
	/// <summary>
	/// Restarts the init clip. A running loop is stopped first so a repeated charge begins again
	/// from init, and Update later resumes the loop.
	/// </summary>
	public void PlayBonusActivatedChargeSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(m_chargeBonusInProgress) {
			m_bonusChargeLoop.Stop();
		}
		
		m_bonusChargeInit.Play();
		m_chargeBonusInProgress = true;
	}
	
	public void PlayBonusReleasedChargeSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		// AudioSource.time is the playback position in seconds. Releasing within the first 3
		// seconds of the init clip gives the small release; releasing later, or after the loop has
		// taken over, gives the big one. This must be read before the Stop calls below.
		bool releasedEarly = m_bonusChargeInit.isPlaying && m_bonusChargeInit.time < 3;
		m_bonusChargeInit.Stop();
		m_bonusChargeLoop.Stop();
		m_chargeBonusInProgress = false;
		
		if(releasedEarly) {
			m_bonusChargeReleaseSmall.Play();
		}
		else {
			m_bonusChargeReleaseBig.Play();
		}
	}
	
	/// <summary>
	/// Ends the charge without a release clip.
	/// </summary>
	public void StopChargeSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		m_bonusChargeInit.Stop();
		m_bonusChargeLoop.Stop();
		m_chargeBonusInProgress = false;
	}
	
	/// <summary>
	/// Stops the charge clips and the magnet-on sound.
	/// </summary>
	public void ResetSoundsOnLevelChange() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		m_bonusChargeInit.Stop();
		m_bonusChargeLoop.Stop();
		m_magnetOnSfx.Stop();
	}
	
	public void PlayBonusActivatedMultiball3Sound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_bonusTrippleBall.gameObject.activeInHierarchy) {
			return;
		}
		
		m_bonusTrippleBall.Play();
	}
	
	/// <summary>
	/// Positioned drop sound. It shares no state with the wall-move loop on m_DropperMove.
	/// </summary>
	public void PlayDropperDropSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_DropperDrop.gameObject.activeInHierarchy) {
			return;
		}
		
		m_DropperDrop.transform.position = p_position;
		m_DropperDrop.Play();
	}
	
	/// <summary>
	/// Private helpers, called from UpdateWallMoveSound.
	/// </summary>
	void StartWallMoveSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_DropperMove.gameObject.activeInHierarchy) {
			return;
		}
		
		m_DropperMove.Play();
	}
	
	void StopWallMoveSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_DropperMove.gameObject.activeInHierarchy) {
			return;
		}
		
		m_DropperMove.Stop();
	}
	
	/// <summary>
	/// Several callers may report a level in one frame. Only a level higher than the highest seen
	/// this frame changes the volume, so the loudest wins: calls of 0.3, 0.7 and 0.5 in one frame
	/// leave the volume at 0.7. A 0 stops the loop, but a later nonzero call in the same frame
	/// starts it again.
	/// </summary>
	public void UpdateWallMoveSound(float p_powerOfSound) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(p_powerOfSound == 0 && m_DropperMove.isPlaying) {
			StopWallMoveSound();
		}
		
		if(p_powerOfSound > m_wallMoveMaxPowerOfSound_thisFrame) {
			m_wallMoveMaxPowerOfSound_thisFrame = p_powerOfSound;
			if(!m_DropperMove.isPlaying) {
				StartWallMoveSound();
			}

			m_DropperMove.volume = m_baseSoundEffectsVolume * p_powerOfSound;
		}
	}
	
	/// <summary>
	/// Positioned like the other one-shot effects.
	/// </summary>
	public void PlayTeleportSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_teleportSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_teleportSfx.transform.position = p_position;
		m_teleportSfx.Play();
	}
	
	
	/// <summary>
	/// Level result and pause sounds are not positioned.
	/// </summary>
	public void PlayLevelFinishedSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_levelFinishedSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_levelFinishedSfx.Play();
	}
	
	public void PlayLevelFailedSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_levelFailedSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_levelFailedSfx.Play();
	}
	
	public void PlayLevelChangeSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_levelChangeSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_levelChangeSfx.Play();
	}
	
	public void PlayPauseOnSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_pauseOnSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_pauseOnSfx.Play();
	}
	
	public void PlayPauseOffSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_pauseOffSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_pauseOffSfx.Play();
	}
	
	
	/// <summary>
	/// Random.Range(98, 102) with ints yields 98 to 101, so the pitch varies between 0.98 and 1.01.
	/// </summary>
	public void PlayExplosiveBallExplosionSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_explosiveBallHitSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_explosiveBallHitSfx.pitch = Random.Range(98, 102) / 100f;
		m_explosiveBallHitSfx.transform.position = p_position;
		m_explosiveBallHitSfx.Play();
	}
	
	public void PlayFrozenBlockHitSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_frozenHitSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_frozenHitSfx.transform.position = p_position;
		m_frozenHitSfx.Play();
	}
	
	public void PlayIngameSwitchSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_ingameSwitchSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_ingameSwitchSfx.transform.position = p_position;
		m_ingameSwitchSfx.Play();
	}
	
	public void PlayMagnetChargedSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_magnetChargedSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_magnetChargedSfx.Play();
	}
	
	/// <summary>
	/// Stops the magnet-on sound before playing the off sound.
	/// </summary>
	public void PlayMagnetOffSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_magnetOffSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_magnetOnSfx.Stop();
		m_magnetOffSfx.Play();
	}
	
	public void PlayMagnetOnSound() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_magnetOnSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_magnetOnSfx.Play();
	}
	
	/// <summary>
	/// Each gravity direction has its own source.
	/// </summary>
	public void PlayGravityChangeLeft() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_gravityChangeLeft.gameObject.activeInHierarchy) {
			return;
		}
		
		m_gravityChangeLeft.Play();
	}
	
	public void PlayGravityChangeRight() {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_gravityChangeRight.gameObject.activeInHierarchy) {
			return;
		}
		
		m_gravityChangeRight.Play();
	}

	public void PlayMagneticBallHitSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_magnetHitSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_magnetHitSfx.transform.position = p_position;
		m_magnetHitSfx.Play();
	}
	
	/// <summary>
	/// Positioned at p_position like the hit sounds.
	/// </summary>
	public void PlayExtraLifeSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_newLifeSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_newLifeSfx.transform.position = p_position;
		m_newLifeSfx.Play();
	}
	
	public void PlayStickyPadCatchedBallSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_stickyPadCatchSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		m_stickyPadCatchSfx.transform.position = p_position;
		m_stickyPadCatchSfx.Play();
	}
	
	/// <summary>
	/// rand is 0 to 99. Below 60 picks the first variant (60%), and each following band of ten
	/// picks variants 2 to 5 (10% each). The pitch is 0.70 to 1.29, because the upper bound 130 is
	/// excluded.
	/// </summary>
	public void PlayBlockChangeSound(Vector3 p_position) {
		if(!ApplicationInitialSetup.s_soundsEnabled) {
			return;
		}
		
		if(!m_pauseOffSfx.gameObject.activeInHierarchy) {
			return;
		}
		
		int rand = Random.Range(0, 100);
		if(rand < 60) {
			m_changeBlockType1Sfx.pitch = Random.Range(70, 130) / 100f;
			m_changeBlockType1Sfx.transform.position = p_position;
			m_changeBlockType1Sfx.Play();
		}
		else if(rand < 70) {
			m_changeBlockType2Sfx.pitch = Random.Range(70, 130) / 100f;
			m_changeBlockType2Sfx.transform.position = p_position;
			m_changeBlockType2Sfx.Play();
		}
		else if(rand < 80) {
			m_changeBlockType3Sfx.pitch = Random.Range(70, 130) / 100f;
			m_changeBlockType3Sfx.transform.position = p_position;
			m_changeBlockType3Sfx.Play();
		}
		else if(rand < 90) {
			m_changeBlockType4Sfx.pitch = Random.Range(70, 130) / 100f;
			m_changeBlockType4Sfx.transform.position = p_position;
			m_changeBlockType4Sfx.Play();
		}
		else {
			m_changeBlockType5Sfx.pitch = Random.Range(70, 130) / 100f;
			m_changeBlockType5Sfx.transform.position = p_position;
			m_changeBlockType5Sfx.Play();
		}
	}
}
